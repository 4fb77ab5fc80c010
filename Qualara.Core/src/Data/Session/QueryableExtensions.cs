/*
 * Extends IQueryable with filter builders that turn id lists, enum lists, ranges, nullability
 * filters, yes/no options and include/exclude id filters into Where predicates, plus helpers that
 * materialize results with a size limit or a projection. Many filters are thin wrappers that pass
 * a member accessor expression to ConstraintBuilder or ConstraintBuilderWithLimits, sometimes with
 * a sentinel value, and apply the returned predicate with Where. Optional filters whose wrapper or
 * Value is null leave the query untouched. Compound predicates start from a PredicateBuilder True
 * or False seed and grow with And or Or. The Skip and Take overloads put a count expression into
 * the query tree by calling Queryable methods found once by reflection, and ToListWithLimitOrThrow
 * uses that Take to detect oversized results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Models;
using Qualara.Core.Util;
using ExhaustiveMatching;

namespace Qualara.Core.Data.Session
{
    public static partial class QueryableExtensions
    {
        /// <summary>
        /// Argument guard used by the Skip and Take overloads; it throws ArgumentNullException
        /// carrying the given parameter name.
        /// </summary>
        private static class Check
        {
            public static void NotNull<T>(T source, string name)
            {
                if (source == null)
                {
                    throw new ArgumentNullException(name);
                }
            }
        }
        
        /// <summary>
        /// Queryable.Skip(IQueryable&lt;T&gt;, int) as an open generic method, resolved once when
        /// the class is initialized. It is closed over the element type on each call.
        /// </summary>
        private static readonly MethodInfo _skip
            = GetMethod(
                nameof(Skip), T => new[] { typeof(IQueryable<>).MakeGenericType(T), typeof(int) });

        /// <summary>
        /// Same lookup as _skip, but for Queryable.Take(IQueryable&lt;T&gt;, int).
        /// </summary>
        private static readonly MethodInfo _take
            = GetMethod(
                nameof(Take), T => new[] { typeof(IQueryable<>).MakeGenericType(T), typeof(int) });

        /// <summary>
        /// The count lambda is never invoked here. Its body, such as access to a captured variable,
        /// goes into the query tree unchanged, and the query provider decides how to translate it.
        /// </summary>
        public static IQueryable<TSource> Skip<TSource>(
            this IQueryable<TSource> source,
            Expression<Func<int>> countAccessor)
        {
            Check.NotNull(source, nameof(source));
            Check.NotNull(countAccessor, nameof(countAccessor));

            // The instance argument is null because Queryable.Skip is static. The call node is
            // built on the source's own expression, so the new query keeps every earlier operator.
            return source.Provider.CreateQuery<TSource>(
                Expression.Call(
                    null,
                    _skip.MakeGenericMethod(typeof(TSource)),
                    source.Expression, countAccessor.Body));
        }

        /// <summary>
        /// Mirrors Skip. ToListWithLimitOrThrow relies on this overload so that its row cap travels
        /// as an expression.
        /// </summary>
        public static IQueryable<TSource> Take<TSource>(
            this IQueryable<TSource> source,
            Expression<Func<int>> countAccessor)
        {
            Check.NotNull(source, nameof(source));
            Check.NotNull(countAccessor, nameof(countAccessor));

            return source.Provider.CreateQuery<TSource>(
                Expression.Call(
                    null,
                    _take.MakeGenericMethod(typeof(TSource)),
                    source.Expression, countAccessor.Body));
        }
        
        /// <summary>
        /// Single-generic-argument shortcut used by the _skip and _take initializers.
        /// </summary>
        private static MethodInfo GetMethod(string methodName, Func<Type, Type[]> getParameterTypes) => GetMethod(methodName, getParameterTypes, 1);

        /// <summary>
        /// Scans Queryable's declared overloads with this name and keeps those with the required
        /// number of generic parameters. It calls the delegate with those generic parameters to
        /// build the expected parameter list. The Type[] goes into DynamicInvoke as its argument
        /// array through array covariance, so each generic argument becomes a separate delegate
        /// argument. The delegate's arity must therefore equal genericArgumentsCount. If nothing
        /// matches, the result is null.
        /// </summary>
        private static MethodInfo GetMethod(
            string methodName,
            Delegate getParameterTypesDelegate,
            int genericArgumentsCount)
            => (from m in typeof(Queryable).GetTypeInfo().GetDeclaredMethods(methodName)
                let genericArguments = m.GetGenericArguments()
                where
                    genericArguments.Length == genericArgumentsCount
                    && Matches(m, (Type[])getParameterTypesDelegate.DynamicInvoke(genericArguments))
                select m).FirstOrDefault();

        /// <summary>
        /// Matches only when parameter types are equal in number, order and exact type. For Skip,
        /// the expected list is (IQueryable&lt;TSource&gt;, int), which rules out the overload that
        /// takes an Expression.
        /// </summary>
        private static bool Matches(MethodInfo methodInfo, Type[] parameterTypes) =>
            methodInfo.GetParameters().Select(p => p.ParameterType).SequenceEqual(parameterTypes);

        /// <summary>
        /// Passes the sentinel through unchanged to ConstraintBuilderWithLimits.NotIn, which builds
        /// the predicate.
        /// </summary>
        public static IQueryable<TEntity> WhereNotIn<TEntity, TMember>(this IQueryable<TEntity> query, Expression<Func<TEntity, TMember>> memberAccessor, IEnumerable<TMember> values, TMember sentinelValue) where TEntity : class
        {
            return query.Where(ConstraintBuilderWithLimits.NotIn(memberAccessor, values, sentinelValue));
        }

        public static IQueryable<TEntity> WhereIn<TEntity, TMember>(this IQueryable<TEntity> query, Expression<Func<TEntity, TMember>> memberAccessor, IEnumerable<TMember> values, TMember sentinelValue) where TEntity : class
        {
            return query.Where(ConstraintBuilderWithLimits.In(memberAccessor, values, sentinelValue));
        }

        /// <summary>
        /// Filters on the entity's own Id through the accessor overload.
        /// </summary>
        public static IQueryable<TEntity> WhereIdIn<TEntity>(this IQueryable<TEntity> query, IEnumerable<int> values) where TEntity : class, IDomainEntity
        {
            return query.WhereIdIn(it => it.Id, values);
        }

        public static IQuery<TEntity> WhereIdIn<TEntity>(this IQuery<TEntity> query, IEnumerable<int> values) where TEntity : class, IDomainEntity
        {
            return query.WhereIdIn(it => it.Id, values);
        }

        /// <summary>
        /// The sentinel passed is default(int), which is 0.
        /// </summary>
        public static IQueryable<TEntity> WhereIdIn<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, int>> memberAccessor, IEnumerable<int> values) where TEntity : class
        {
            return query.WhereIn(memberAccessor, values, default);
        }

        /// <summary>
        /// For a nullable member, this passes a converter that wraps the member expression in a
        /// conversion to int, so the comparison is built against plain int values.
        /// </summary>
        public static IQueryable<TEntity> WhereIdIn<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, int?>> memberAccessor, IEnumerable<int> values) where TEntity : class
        {
            return query.Where(ConstraintBuilderWithLimits.In(memberAccessor, values, it => Expression.Convert(it, typeof(int)), default));
        }
        
        /// <summary>
        /// Uses 0 as the sentinel, the same as the matching WhereIdIn overload.
        /// </summary>
        public static IQueryable<TEntity> WhereIdNotIn<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, int>> memberAccessor, IEnumerable<int> values) where TEntity : class
        {
            return query.WhereNotIn(memberAccessor, values, default);
        }

        /// <summary>
        /// The values are cast lazily to int? so their element type matches the nullable member, as
        /// WhereNotIn requires. The sentinel 0 is converted to int?.
        /// </summary>
        public static IQueryable<TEntity> WhereIdNotIn<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, int?>> memberAccessor, IEnumerable<int> values) where TEntity : class, IDomainEntity
        {
            var valuesAsNullableInts = values.Cast<int?>();
            return query.WhereNotIn(memberAccessor, valuesAsNullableInts, 0);
        }

        /// <summary>
        /// Keeps the rows for which the given condition is false, by negating the lambda with Not.
        /// </summary>
        public static IQueryable<TEntity> WhereNot<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, bool>> memberAccessor) where TEntity : class, IDomainEntity
        {
            return query.Where(memberAccessor.Not());
        }

        public static IQueryable<TEntity> WhereEnumIn<TEntity, TMember>(this IQueryable<TEntity> query, Expression<Func<TEntity, TMember>> memberAccessor, IEnumerable<TMember> values) where TEntity : class where TMember : Enum
        {
            return query.Where(EnumConstraintBuilderWithLimits.In(memberAccessor, values));
        }

        public static IQueryable<TEntity> WhereEnumIn<TEntity, TMember>(this IQueryable<TEntity> query, Expression<Func<TEntity, TMember?>> memberAccessor, IEnumerable<TMember> values) where TEntity : class where TMember : struct, Enum
        {
            return query.Where(EnumConstraintBuilderWithLimits.In(memberAccessor, values));
        }

        public static IQueryable<TEntity> WhereEnumNotIn<TEntity, TMember>(this IQueryable<TEntity> query, Expression<Func<TEntity, TMember>> memberAccessor, IEnumerable<TMember> values) where TEntity : class where TMember : Enum
        {
            // The sentinel is the enum value whose underlying number is -1, built with
            // Enum.ToObject. It does not need to be a named member of the enum.
            var sentinelValue = (TMember) Enum.ToObject(typeof(TMember), -1);
            return query.Where(ConstraintBuilderWithLimits.NotIn(memberAccessor, values, sentinelValue));
        }

        /// <summary>
        /// Will give bad results if used on a null string (null != it is considered to be true)
        /// </summary>
        public static IQueryable<TEntity> WhereSystemNameIn<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, string>> memberAccessor, IEnumerable<string> values) where TEntity : class, IDomainEntity
        {
            // The sentinel here is null.
            return query.WhereIn(memberAccessor, values, sentinelValue: null);
        }

        public static IQueryable<TEntity> WhereInRange<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, DateTimeOffset>> memberAccessor, Range<DateTimeOffset?> range) where TEntity : class
        {
            return query.Where(ConstraintBuilder.InRange(memberAccessor, range));
        }

        public static IQueryable<TEntity> WhereInRange<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, DateTimeOffset>> memberAccessor, Optional<Range<DateTimeOffset?>> optionalRange) where TEntity : class
        {
            // Returns the query unchanged when the Optional itself is null or holds no range, so
            // an absent filter adds no condition.
            return optionalRange?.Value == null ? query : query.Where(ConstraintBuilder.InRange(memberAccessor, optionalRange.Value));
        }

        /// <summary>
        /// Shared by query types that expose a Where function: the caller passes that function in,
        /// and this returns whatever it produces. The isNull lambda reuses the accessor's own
        /// parameter, so its body stays bound to the same entity variable.
        /// </summary>
        internal static TQuery WhereInRangeOrSatisfiesNullability<TQuery, TEntity>(Func<Expression<Func<TEntity, bool>>, TQuery> where, Expression<Func<TEntity, DateTimeOffset?>> memberAccessor, NullableDateRangeFilter filter) where TEntity : class
        {
            Expression<Func<TEntity, bool>> isNull = Expression.Lambda<Func<TEntity, bool>>(Expression.Equal(memberAccessor.Body, Expression.Constant(null)), memberAccessor.Parameters.Single());
            switch (filter.FilterKind)
            {
                case NullableRangeFilterKind.IsNull:
                    return where(isNull);
                case NullableRangeFilterKind.Range:
                    // For the Range kind, the filter's Range is expected to be set. Other kinds do
                    // not read it.
                    return where(ConstraintBuilder.InRange(memberAccessor, filter.Range!.Value));
                case NullableRangeFilterKind.IsNotNull:
                    return where(isNull.Not());
                default:
                    // A FilterKind value outside the three handled cases throws instead of
                    // silently leaving the query unfiltered.
                    throw ExhaustiveMatch.Failed(filter.FilterKind);
            }
        }

        public static IQueryable<TEntity> WhereInRangeOrSatisfiesNullability<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, DateTimeOffset?>> memberAccessor, Optional<NullableDateRangeFilter> optionalFilter) where TEntity : class
        {
            // The internal generic overload gets the IQueryable's Where as its Where function,
            // through the method group conversion.
            return optionalFilter?.Value == null ? query : WhereInRangeOrSatisfiesNullability<IQueryable<TEntity>, TEntity>(query.Where, memberAccessor, optionalFilter.Value);
        }

        public static IQueryable<TEntity> WhereInRangeOrSatisfiesNullability<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, int?>> memberAccessor, Optional<NullableIntegerRangeFilter> optionalFilter) where TEntity : class
        {
            // An absent Optional, or one whose Value is null, leaves the query unfiltered.
            // Otherwise the call goes to the overload that takes the filter directly.
            return optionalFilter?.Value == null ? query : WhereInRangeOrSatisfiesNullability(query, memberAccessor, optionalFilter.Value);
        }

        /// <summary>
        /// Unlike the date version, the Range kind here also supports an open range and an
        /// ExcludeZero flag.
        /// </summary>
        public static IQueryable<TEntity> WhereInRangeOrSatisfiesNullability<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, int?>> memberAccessor, NullableIntegerRangeFilter filter) where TEntity : class
        {
            Expression<Func<TEntity, bool>> isNull = Expression.Lambda<Func<TEntity, bool>>(Expression.Equal(memberAccessor.Body, Expression.Constant(null)), memberAccessor.Parameters.Single());
            switch (filter.FilterKind)
            {
                case NullableRangeFilterKind.IsNull:
                    return query.Where(isNull);
                case NullableRangeFilterKind.Range:
                    // The True seed gives the And chain a neutral start. A row must be non-null
                    // before any range or zero test applies. Example: range 1..10 with ExcludeZero
                    // set produces true && x != null && InRange(x, 1..10) && (int)x != 0.
                    var constraint = PredicateBuilder.True<TEntity>().And(isNull.Not());
                        
                    // If no range is set, the Range kind only requires the value to be non-null.
                    if (filter.Range?.Value != null)
                    {
                        constraint = constraint.And(ConstraintBuilder.InRange(memberAccessor, filter.Range.Value));
                    }

                    if (filter.ExcludeZero?.Value == true)
                    {
                        // zero.Body is the constant 0 of type int. It is compared with the member
                        // after converting the member to int, so both sides of NotEqual have the
                        // same type.
                        Expression<Func<int>> zero = () => 0;
                        var notEqualZeroExpression = Expression.NotEqual(Expression.Convert(memberAccessor.Body, typeof(int)), zero.Body);
                        var excludeZero = Expression.Lambda<Func<TEntity, bool>>(notEqualZeroExpression, memberAccessor.Parameters.Single());
                        constraint = constraint.And(excludeZero);
                    }
                    return query.Where(constraint);
                case NullableRangeFilterKind.IsNotNull:
                    return query.Where(isNull.Not());
                default:
                    throw ExhaustiveMatch.Failed(filter.FilterKind);
            }
        }

        /// <summary>
        /// With neither a range nor ExcludeZero set, the constraint stays the True seed and every
        /// row passes.
        /// </summary>
        public static IQueryable<TEntity> WhereInRange<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, decimal>> memberAccessor, DecimalRangeFilter filter) where TEntity : class
        {
            var constraint = PredicateBuilder.True<TEntity>();

            if (filter.Range?.Value != null)
            {
                constraint = constraint.And(ConstraintBuilder.InRange(memberAccessor, filter.Range.Value));
            }

            if (filter.ExcludeZero?.Value == true)
            {
                Expression<Func<int>> zero = () => 0;
                // The decimal member is converted to int before it is compared with the int
                // constant 0, because NotEqual needs operands of one type.
                var notEqualZeroExpression = Expression.NotEqual(Expression.Convert(memberAccessor.Body, typeof(int)), zero.Body);
                var excludeZero = Expression.Lambda<Func<TEntity, bool>>(notEqualZeroExpression, memberAccessor.Parameters.Single());
                constraint = constraint.And(excludeZero);
            }
                
            return query.Where(constraint);
        }

        public static IQueryable<TEntity> WhereInRange<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, int>> memberAccessor, Range<int?> range) where TEntity : class
        {
            return query.Where(ConstraintBuilder.InRange(memberAccessor, range));
        }

        public static IQueryable<TEntity> WhereInRange<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, int?>> memberAccessor, Range<int?> range) where TEntity : class
        {
            return query.Where(ConstraintBuilder.InRange(memberAccessor, range));
        }

        /// <summary>
        /// Any option other than Yes or No leaves the query unfiltered.
        /// </summary>
        public static IQueryable<TEntity> WhereYesOrNo<TEntity>(this IQueryable<TEntity> query, BoolFilterOptions options, Expression<Func<TEntity, bool>> yesCondition) where TEntity : class
        {
            return options switch
            {
                BoolFilterOptions.Yes => query.Where(yesCondition),
                BoolFilterOptions.No => query.Where(yesCondition.Not()),
                _ => query
            };
        }

        public static IQueryable<TEntity> WhereInRange<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, DateTime>> memberAccessor, Range<DateTime?> range) where TEntity : class
        {
            return query.Where(ConstraintBuilder.InRange(memberAccessor, range));
        }

        public static IQueryable<TEntity> WhereInRange<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, decimal>> memberAccessor, Range<decimal?> range) where TEntity : class
        {
            return query.Where(ConstraintBuilder.InRange(memberAccessor, range));
        }

        public static IQueryable<TEntity> WhereInRange<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, decimal>> memberAccessor, Optional<Range<decimal?>> optionalRange) where TEntity : class
        {
            return optionalRange?.Value == null ? query : query.Where(ConstraintBuilder.InRange(memberAccessor, optionalRange.Value));
        }

        public static IQueryable<TEntity> WhereInRange<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, decimal?>> memberAccessor, Range<decimal?> range) where TEntity : class
        {
            return query.Where(ConstraintBuilder.InRange(memberAccessor, range));
        }

        /// <summary>
        /// Chooses between accepting null alongside the ids and requiring one of the ids, depending
        /// on allowNull.
        /// </summary>
        public static IQueryable<TEntity> WhereIdInOrNull<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, int?>> memberAccessor, IEnumerable<int> ids, bool allowNull)
            where TEntity : class, IDomainEntity
        {
            if (allowNull)
            {
                return query.WhereIdInOrNull(memberAccessor, ids);
            }
            else
            {
                return query.WhereIdIn(memberAccessor, ids);
            }
        }

        public static IQueryable<TEntity> WhereIdInOrNull<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, int?>> memberAccessor, IEnumerable<int> ids)
            where TEntity : class, IDomainEntity
        {
            // The lambda body gives a typed null constant of int?, so Equal compares two int?
            // operands.
            Expression<Func<int?>> nullValue = () => null;
            Expression<Func<TEntity, bool>> nullConstraint = Expression.Lambda<Func<TEntity, bool>>(Expression.Equal(memberAccessor.Body, nullValue.Body), memberAccessor.Parameters.Single());
            // The ids are materialized once as int? so they match the nullable member type.
            var convertedIds = ids.Cast<int?>().ToList();
            // The False seed makes the Or chain neutral: a row passes if its value is among the
            // ids or is null. The sentinel is 0.
            var idsOrNullConstraint = PredicateBuilder.False<TEntity>().Or(ConstraintBuilderWithLimits.In(memberAccessor, convertedIds, 0)).Or(nullConstraint);
            return query.Where(idsOrNullConstraint);
        }

        public static IQueryable<TEntity> WhereMatches<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, string?>> memberAccessor, StringFilter filter) where TEntity : class, IDomainEntity
        {
            return query.Where(ConstraintBuilder.Matches(memberAccessor, filter));
        }
        
        /// <summary>
        /// Fetches one row more than the limit, so an oversized result shows up without a separate
        /// count query. Example: with limit 500 it takes 501 rows; 500 or fewer are returned, and
        /// 501 throws.
        /// </summary>
        public static IList<T> ToListWithLimitOrThrow<T>(this IQueryable<T> query, int limit) where T : IDomainEntity
        {
            var limitPlusOne = limit + 1;
            // Uses the expression-based Take from this class, so the captured limitPlusOne goes
            // into the query tree rather than a literal.
            var results = query.Take(() => limitPlusOne).ToList();
            if (results.Count > limit)
            {
                throw new InvalidOperationException($"Fetching more than {limit} entities is not expected");
            }
            else
            {
                return results;
            }
        }
        
        public static async Task<GetListResult<TEntity>> ToListWithLimit500Async<TEntity>(this IQuery<TEntity> query) where TEntity : IDomainEntity
        {
            // Hands the fixed limit of 500 to the query's own ToListWithLimitAsync and returns its
            // result.
            return await query.ToListWithLimitAsync(500);
        }

        /// <summary>
        /// The projection is added to the query before materializing, so only the selected values
        /// are fetched.
        /// </summary>
        public static List<TResult> ToList<TEntity, TResult>(this IQueryable<TEntity> queryable, Expression<Func<TEntity, TResult>> selector)
        {
            return queryable.Select(selector).ToList();
        }
        
        public static List<TResult> ToDistinctList<TEntity, TResult>(this IQueryable<TEntity> queryable, Expression<Func<TEntity, TResult>> selector)
        {
            // Distinct applies to the projected values, not to whole entities.
            return queryable.Select(selector).Distinct().ToList();
        }
        
        /// <summary>
        /// Applies either the exclusion list or the inclusion list to the entity's Id, depending on
        /// the filter's subtype. Any other subtype throws.
        /// </summary>
        public static IQueryable<TEntity> WhereIncludedOrExcluded<TEntity>(this IQueryable<TEntity> query, IdsFilter ids) where TEntity : class, IDomainEntity
        {
            return
                ids switch
                {
                    IdsFilter.ExcludeIdsFilter exclude => query.WhereIdNotIn(it => it.Id, exclude.ExcludeIds),
                    IdsFilter.IncludeIdsFilter include => query.WhereIdIn(it => it.Id, include.IncludeIds),
                    _ => throw ExhaustiveMatch.Failed(ids)
                };
        }
        
        /// <summary>
        /// Same as the Id-based version, but tests the given int member instead of Id.
        /// </summary>
        public static IQueryable<TEntity> WhereIncludedOrExcluded<TEntity>(this IQueryable<TEntity> query, Expression<Func<TEntity, int>> memberAccessor, IdsFilter ids) where TEntity : class, IDomainEntity
        {
            return
                ids switch
                {
                    IdsFilter.ExcludeIdsFilter exclude => query.WhereIdNotIn(memberAccessor, exclude.ExcludeIds),
                    IdsFilter.IncludeIdsFilter include => query.WhereIdIn(memberAccessor, include.IncludeIds),
                    _ => throw ExhaustiveMatch.Failed(ids)
                };
        }
    }
}
