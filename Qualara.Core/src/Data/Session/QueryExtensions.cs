/*
 * Extension methods over IQuery that turn filter inputs into Where conditions, each returning the
 * narrowed query so calls chain. Inputs include id lists, value lists, ranges, enum sets, yes/no
 * options and string filters, and the conditions come from ConstraintBuilder,
 * ConstraintBuilderWithLimits and EnumConstraintBuilderWithLimits. The In and NotIn wrappers
 * differ only in the member type and the sentinel they pass on. Other helpers fetch by id or
 * system name and materialize lists, optionally projected or distinct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Exceptions;
using Qualara.Core.Util;

namespace Qualara.Core.Data.Session
{
    public static class QueryExtensions
    {
        /// <summary>
        /// Applies the delegate to the query and returns its result, so a reusable include chain
        /// can sit inline in a fluent call.
        /// </summary>
        public static IQuery<T> IncludeFrom<T>(this IQuery<T> query, Func<IQuery<T>, IQuery<T>> include)
            where T : IDomainEntity
            => include(query);

        public static async System.Threading.Tasks.Task<TEntity> GetBySystemNameOrThrowAsync<TEntity>(this IQuery<TEntity> query,
                                                                                                       string systemName)
            where TEntity : class, IDomainEntity, IHaveSystemName
        {
            // Exact equality on SystemName; if several rows match, the first one the query returns
            // wins.
            var entity = await query.FirstOrDefaultAsync(it => it.SystemName == systemName);

            // A missing entity becomes an EntityNotExistsException carrying the entity type and
            // the searched name, instead of a null result.
            if (entity == null)
                throw EntityNotExistsException.Create<TEntity>(systemName);

            return entity;
        }

        /// <summary>
        /// Exposes the materialized list through IReadOnlyList, so callers get no add or remove
        /// members.
        /// </summary>
        public static IReadOnlyList<T> ToReadOnlyList<T>(this IQuery<T> query)
            where T : IDomainEntity
            => query.ToList();

        /// <summary>
        /// The continuation casts the finished list. If the list task faults, reading Result
        /// rethrows inside the continuation, so callers see an AggregateException wrapping the
        /// original error.
        /// </summary>
        public static System.Threading.Tasks.Task<IReadOnlyList<T>> ToReadOnlyListAsync<T>(this IQuery<T> query)
            where T : IDomainEntity
            => query.ToListAsync()
                    .ContinueWith(it => (IReadOnlyList<T>) it.Result);

        /// <summary>
        /// Generic form that the WhereIn shortcuts below feed; the sentinel value goes to
        /// ConstraintBuilderWithLimits.In unchanged.
        /// </summary>
        public static IQuery<TEntity> WhereIn<TEntity, TMember>(this IQuery<TEntity> query,
                                                                Expression<Func<TEntity, TMember>> memberAccessor,
                                                                IEnumerable<TMember> values,
                                                                TMember sentinelValue)
            where TEntity : class, IDomainEntity
            => query.Where(ConstraintBuilderWithLimits.In(memberAccessor, values, sentinelValue));

        /// <summary>
        /// These shortcuts differ only in sentinel: an empty string for identifiers, null for
        /// system names and 0 for int ids.
        /// </summary>
        public static IQuery<TEntity> WhereIdentifierIn<TEntity>(this IQuery<TEntity> query,
                                                                 Expression<Func<TEntity, string>> memberAccessor,
                                                                 IEnumerable<string> values)
            where TEntity : class, IDomainEntity
            => query.WhereIn(memberAccessor, values, string.Empty);

        public static IQuery<TEntity> WhereSystemNameIn<TEntity>(this IQuery<TEntity> query,
                                                                 Expression<Func<TEntity, string>> memberAccessor,
                                                                 IEnumerable<string> values)
            where TEntity : class, IDomainEntity
            => query.WhereIn(memberAccessor, values, null!);

        public static IQuery<TEntity> WhereIdIn<TEntity>(this IQuery<TEntity> query,
                                                         Expression<Func<TEntity, int>> memberAccessor,
                                                         IEnumerable<int> values)
            where TEntity : class, IDomainEntity
            => query.WhereIn(memberAccessor, values, 0);

        /// <summary>
        /// Rows with a null member are dropped first, then the ids are widened to int? to match the
        /// accessor. Example: values 3 and 5 keep rows whose member is 3 or 5, and never rows where
        /// it is null.
        /// </summary>
        public static IQuery<TEntity> WhereIdIn<TEntity>(this IQuery<TEntity> query,
                                                         Expression<Func<TEntity, int?>> memberAccessor,
                                                         IEnumerable<int> values)
            where TEntity : class, IDomainEntity
            => query.Where(ConstraintBuilder.NotNull<TEntity>(memberAccessor))
                    .WhereIn(memberAccessor, values.Cast<int?>(), 0);

        /// <summary>
        /// Excludes the listed ids using sentinel 0, mirroring WhereIdIn on the NotIn side.
        /// </summary>
        public static IQuery<TEntity> WhereIdNotIn<TEntity>(this IQuery<TEntity> query,
                                                            Expression<Func<TEntity, int>> memberAccessor,
                                                            IEnumerable<int> values)
            where TEntity : class, IDomainEntity
            => query.Where(ConstraintBuilderWithLimits.NotIn(memberAccessor, values, 0));

        /// <summary>
        /// Shortcut that applies WhereIdNotIn to the entity's own Id.
        /// </summary>
        public static IQuery<TEntity> WhereIdNotIn<TEntity>(this IQuery<TEntity> query, IEnumerable<int> values)
            where TEntity : class, IDomainEntity
            => query.WhereIdNotIn(it => it.Id, values);

        /// <summary>
        /// Generic NotIn counterpart of WhereIn, with the caller choosing the sentinel.
        /// </summary>
        public static IQuery<TEntity> WhereNotIn<TEntity, TMember>(this IQuery<TEntity> query,
                                                                   Expression<Func<TEntity, TMember>> memberAccessor,
                                                                   IEnumerable<TMember> values,
                                                                   TMember sentinelValue)
            where TEntity : class, IDomainEntity
            => query.Where(ConstraintBuilderWithLimits.NotIn(memberAccessor, values, sentinelValue));

        /// <summary>
        /// The WhereInRange overloads differ in member type and in whether the range bounds are
        /// nullable; each only forwards to the matching ConstraintBuilder.InRange.
        /// </summary>
        public static IQuery<TEntity> WhereInRange<TEntity>(this IQuery<TEntity> query,
                                                            Expression<Func<TEntity, DateTimeOffset>> memberAccessor,
                                                            Range<DateTimeOffset?> range)
            where TEntity : class, IDomainEntity
            => query.Where(ConstraintBuilder.InRange(memberAccessor, range));

        public static IQuery<TEntity> WhereInRange<TEntity>(this IQuery<TEntity> query,
                                                            Expression<Func<TEntity, DateTimeOffset>> memberAccessor,
                                                            Range<DateTimeOffset> range)
            where TEntity : class, IDomainEntity
            => query.Where(ConstraintBuilder.InRange(memberAccessor, range));

        public static IQuery<TEntity> WhereInRange<TEntity>(this IQuery<TEntity> query,
                                                            Expression<Func<TEntity, int>> memberAccessor,
                                                            Range<int?> range)
            where TEntity : class, IDomainEntity
            => query.Where(ConstraintBuilder.InRange(memberAccessor, range));

        public static IQuery<TEntity> WhereInRange<TEntity>(this IQuery<TEntity> query,
                                                            Expression<Func<TEntity, decimal>> memberAccessor,
                                                            Range<decimal?> range)
            where TEntity : class, IDomainEntity
            => query.Where(ConstraintBuilder.InRange(memberAccessor, range));

        /// <summary>
        /// Enum members go to a dedicated builder that takes no sentinel; the Enum constraint needs
        /// C# 7.3 or later.
        /// </summary>
        public static IQuery<TEntity> WhereEnumIn<TEntity, TMember>(this IQuery<TEntity> query,
                                                                    Expression<Func<TEntity, TMember>> memberAccessor,
                                                                    IEnumerable<TMember> values)
            where TEntity : class, IDomainEntity
            where TMember : Enum /* C# 7.3 */
            => query.Where(EnumConstraintBuilderWithLimits.In(memberAccessor, values));

        /// <summary>
        /// None and any unknown option leave the query unfiltered; No negates the yes
        /// condition rather than taking a separate expression.
        /// </summary>
        public static IQuery<TEntity> WhereYesOrNo<TEntity>(this IQuery<TEntity> query,
                                                            BoolFilterOptions options,
                                                            Expression<Func<TEntity, bool>> yesCondition)
            where TEntity : class, IDomainEntity
            => options switch
            {
                // Example: options No with yesCondition it => it.IsActive keeps the rows where
                // IsActive is false.
                BoolFilterOptions.Yes => query.Where(yesCondition),
                BoolFilterOptions.No => query.Where(yesCondition.Not()),
                BoolFilterOptions.None => query,
                _ => query
            };

        /// <summary>
        /// Passes IQuery.Where as a delegate, so the shared logic in QueryableExtensions builds the
        /// conditions while the result keeps the IQuery type.
        /// </summary>
        public static IQuery<TEntity> WhereInRangeOrSatisfiesNullability<TEntity>(this IQuery<TEntity> query,
                                                                                  Expression<Func<TEntity, DateTimeOffset?>> memberAccessor,
                                                                                  NullableDateRangeFilter filter)
            where TEntity : class, IDomainEntity
            => QueryableExtensions.WhereInRangeOrSatisfiesNullability<IQuery<TEntity>, TEntity>(query.Where,
                                                                                                memberAccessor,
                                                                                                filter);

        /// <summary>
        /// Returns the first row with the given Id, or null when there is none; GetOrDefaultAsync
        /// does the same asynchronously.
        /// </summary>
        public static TEntity? GetOrDefault<TEntity>(this IQuery<TEntity> query, int id)
            where TEntity : class, IDomainEntity
            => query.FirstOrDefault(it => it.Id == id);

        public static System.Threading.Tasks.Task<TEntity?> GetOrDefaultAsync<TEntity>(this IQuery<TEntity> query, int id)
            where TEntity : class, IDomainEntity
            => query.FirstOrDefaultAsync(it => it.Id == id);

        /// <summary>
        /// How the StringFilter is matched is left entirely to ConstraintBuilder.Matches.
        /// </summary>
        public static IQuery<TEntity> WhereMatches<TEntity>(this IQuery<TEntity> query,
                                                            Expression<Func<TEntity, string>> memberAccessor,
                                                            StringFilter filter) 
            where TEntity : class, IDomainEntity
            => query.Where(ConstraintBuilder.Matches(memberAccessor, filter)); 

        /// <summary>
        /// Projects before materializing, so the list holds the selected values instead of
        /// entities.
        /// </summary>
        public static List<TResult> ToList<TEntity, TResult>(this IQuery<TEntity> query,
                                                             Expression<Func<TEntity, TResult>> selector)
            where TEntity : class, IDomainEntity 
            => query.Select(selector)
                    .ToList();
        
        /// <summary>
        /// Distinct is applied to the projected values before ToList, so the query itself removes
        /// duplicates. Example: selecting a status from rows with statuses A, B and A yields a list
        /// of A and B.
        /// </summary>
        public static List<TResult> ToDistinctList<TEntity, TResult>(this IQuery<TEntity> query,
                                                                     Expression<Func<TEntity, TResult>> selector)
            where TEntity : class, IDomainEntity 
            => query.Select(selector)
                    .Distinct()
                    .ToList();
    }
}
