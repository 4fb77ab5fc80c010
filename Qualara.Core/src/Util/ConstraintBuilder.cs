/*
 * Builds expression-tree predicates of type Expression<Func<TEntity, bool>> for filtering
 * entities: a member's value in a list, an element of a child collection matching a list or
 * criteria, inclusive ranges over dates, ints and decimals, a not-null test and string filters.
 * Most builders start from PredicateBuilder.True or False and fold smaller lambdas onto it with
 * And or Or, each built on the parameter of the accessor the caller passed. List builders pad
 * their Or chains with a caller-given sentinel up to the length from
 * QueryParametersLenghtUtil.RoundUpToFixedLength. Nullable-bound range overloads all route through
 * CreateInNullableRangeExpression.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Extensions;
using ExhaustiveMatching;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Qualara.Core.Util
{
    public static class ConstraintBuilder
    {
        /// <summary>
        /// Matches entities whose Id is in ids, padding with 0 as the sentinel, so Id 0 also
        /// matches whenever padding is added.
        /// </summary>
        public static Expression<Func<TEntity, bool>> IdIn<TEntity>(IEnumerable<int> ids)
         where TEntity : class, IDomainEntity
        {
            // The accessor x => x.Id is built by hand, looking Id up by name on TEntity, because
            // TEntity is only known to implement IDomainEntity.
            ParameterExpression x = Expression.Parameter(typeof(TEntity), "x");

            return In(Expression.Lambda<Func<TEntity, int>>(Expression.Property(x, nameof(IDomainEntity.Id)), x), ids, 0);
        }

        public static Expression<Func<TEntity, bool>> ForeignIdIn<TEntity>(Expression<Func<TEntity, int>> foreignIdAccessor, IEnumerable<int> ids)
        where TEntity : class, IDomainEntity
        {
            return In(foreignIdAccessor, ids, 0);
        }

        /// <summary>
        /// For a nullable foreign key, the In clause is ANDed after a not-null test. The ids are
        /// cast to int? so both sides of each equality have the same type.
        /// </summary>
        public static Expression<Func<TEntity, bool>> ForeignIdIn<TEntity>(Expression<Func<TEntity, int?>> foreignIdAccessor, IEnumerable<int> ids)
        where TEntity : class, IDomainEntity
        {
            return PredicateBuilder.True<TEntity>()
                .And(NotNull(foreignIdAccessor))
                .And(In(foreignIdAccessor, ids.Cast<int?>(), (int?)0));
        }

        /// <summary>
        /// Negates the whole padded Or chain, so when padding is added, entities whose member
        /// equals sentinelValue are excluded as well.
        /// </summary>
        public static Expression<Func<TEntity, bool>> NotIn<TEntity, TValue>(
            Expression<Func<TEntity, TValue>> memberAccessor,
            IEnumerable<TValue> values,
            TValue sentinelValue)
            where TEntity : class, IDomainEntity
        {
            return In(memberAccessor, values, sentinelValue).Not();
        }

        public static Expression<Func<TEntity, bool>> In<TEntity, TValue>(
            Expression<Func<TEntity, TValue>> memberAccessor,
            IEnumerable<TValue> values,
            TValue sentinelValue)
            where TEntity : class
        {
            // Passes an identity conversion, so the member body is compared as it is.
            return In(memberAccessor, values, it => it, sentinelValue);
        }

        /// <summary>
        /// Builds member == v1 OR member == v2 ... over a False seed; with no values and no
        /// padding, the result stays the seed. memberBodyConvertFunc reshapes the member body
        /// before each comparison, and its result must have type TValue for Expression.Equal to
        /// accept it.
        /// </summary>
        public static Expression<Func<TEntity, bool>> In<TEntity, TSourceValue, TValue>(
        Expression<Func<TEntity, TSourceValue>> memberAccessor,
        IEnumerable<TValue> values,
        Func<Expression, Expression> memberBodyConvertFunc,
        TValue sentinelValue)
            where TEntity : class
        {
            // Rejects accessors whose body is not a member access before any term is built.
            ConstraintBuilderPreconditions.EnsureBodyIsMemberExpression(memberAccessor, nameof(memberAccessor));

            var predicate = PredicateBuilder.False<TEntity>();

            // Materialised once because the values are both iterated and counted.
            var queryParameters = values.ToReadOnlyList();

            foreach (var v in queryParameters)
            {
                var exp = MakeExpression(v);
                predicate = predicate.Or(exp);
            }

            // Example: 3 values rounded up to, say, 5 give 2 sentinel terms. Any two value counts
            // that round to the same length therefore yield predicates with the same number of
            // terms.
            var missingParameterValueCount = QueryParametersLenghtUtil.RoundUpToFixedLength(queryParameters.Count) - queryParameters.Count;

            if (missingParameterValueCount > 0)
            {
                // The sentinel term is built once, and the same expression instance is ORed in for
                // every missing slot.
                var sentinelValueExp = MakeExpression(sentinelValue);
                for (int i = 0; i < missingParameterValueCount; i++)
                {
                    predicate = predicate.Or(sentinelValueExp);
                }
            }

            return predicate;

            // Wrapping v in a lambda makes value.Body a captured-variable access instead of an
            // Expression.Constant; the equality reuses the accessor's own parameter so it can be
            // ORed with the seed.
            Expression<Func<TEntity, bool>> MakeExpression(TValue v)
            {
                Expression<Func<TValue>> value = () => v;
                return Expression.Lambda<Func<TEntity, bool>>(
                    Expression.Equal(memberBodyConvertFunc(memberAccessor.Body), value.Body),
                    memberAccessor.Parameters.Single());
            }
        }

        /// <summary>
        /// Identity element accessor: compares each collection element itself against the values.
        /// </summary>
        public static Expression<Func<TEntity, bool>> AnyIn<TEntity, TValue>(
            Expression<Func<TEntity, IEnumerable<TValue>>> enumerableMemberAccessor,
            IEnumerable<TValue> values,
            TValue sentinelValue)
            where TEntity : class, IDomainEntity
        {
            return AnyIn(enumerableMemberAccessor, it => it, values, sentinelValue);
        }
        public static Expression<Func<TEntity, bool>> AnyIdIn<TEntity, TElement>(
            Expression<Func<TEntity, IEnumerable<TElement>>> enumerableMemberAccessor,
            Expression<Func<TElement, int>> elementMemberAccessor,
            IEnumerable<int> values)
            where TEntity : class, IDomainEntity
        {
            return AnyIn(enumerableMemberAccessor, elementMemberAccessor, values, 0);
        }

        /// <summary>
        /// Nullable element ids are compared against the values cast to int?, with (int?)0 as the
        /// sentinel.
        /// </summary>
        public static Expression<Func<TEntity, bool>> AnyIdIn<TEntity, TElement>(
            Expression<Func<TEntity, IEnumerable<TElement>>> enumerableMemberAccessor,
            Expression<Func<TElement, int?>> elementMemberAccessor,
            IEnumerable<int> values)
            where TEntity : class, IDomainEntity
        {
            return AnyIn(enumerableMemberAccessor, elementMemberAccessor, values.Cast<int?>(), (int?)0);
        }

        /// <summary>
        /// Builds collection.Any(e =&gt; e.member == v1 OR ...), padding the inner Or chain with
        /// the sentinel the same way In does.
        /// </summary>
        public static Expression<Func<TEntity, bool>> AnyIn<TEntity, TElement, TValue>(
            Expression<Func<TEntity, IEnumerable<TElement>>> enumerableMemberAccessor,
            Expression<Func<TElement, TValue>> elementMemberAccessor,
            IEnumerable<TValue> values,
            TValue sentinelValue)
            where TEntity : class, IDomainEntity
        {
            ConstraintBuilderPreconditions.EnsureBodyIsMemberExpression(enumerableMemberAccessor, nameof(enumerableMemberAccessor));
            // An identity element accessor (body is its own parameter) is allowed; any other
            // element accessor must be a member access.
            if (elementMemberAccessor.Body != elementMemberAccessor.Parameters.Single())
            {
                ConstraintBuilderPreconditions.EnsureBodyIsMemberExpression(elementMemberAccessor, nameof(elementMemberAccessor));
            }

            var queryParameters = values.ToReadOnlyList();
            var missingParameterValueCount = QueryParametersLenghtUtil.RoundUpToFixedLength(queryParameters.Count) - queryParameters.Count;

            // With no values and no padding, returns a False predicate instead of an Any call over
            // an empty Or chain.
            if (queryParameters.Count + missingParameterValueCount == 0)
            {
                return PredicateBuilder.False<TEntity>();
            }

            var innerPredicate = PredicateBuilder.False<TElement>();

            foreach (var v in queryParameters)
            {
                innerPredicate = innerPredicate.Or(MakeExpression(v));
            }

            if (missingParameterValueCount > 0)
            {
                var sentinelValueExp = MakeExpression(sentinelValue);
                for (int i = 0; i < missingParameterValueCount; i++)
                {
                    innerPredicate = innerPredicate.Or(sentinelValueExp);
                }
            }

            // The generic method from ConstraintBuilderMethodInfos.MiGenericAny is closed over
            // TElement and called with the collection body and the inner predicate; the outer
            // lambda reuses the collection accessor's parameter.
            return Expression.Lambda<Func<TEntity, bool>>(
                Expression.Call(ConstraintBuilderMethodInfos.MiGenericAny.MakeGenericMethod(typeof(TElement)), enumerableMemberAccessor.Body, innerPredicate),
                enumerableMemberAccessor.Parameters.Single());

            Expression<Func<TElement, bool>> MakeExpression(TValue v)
            {
                Expression<Func<TValue>> value = () => v;
                return Expression.Lambda<Func<TElement, bool>>(
                    Expression.Equal(elementMemberAccessor.Body, value.Body),
                    elementMemberAccessor.Parameters.Single());
            }
        }

        /// <summary>
        /// Applies buildExpression (for example GreaterThanOrEqual) to the member body and a
        /// captured copy of v.
        /// </summary>
        private static Expression<Func<TEntity, bool>> CreateDateExpression<TEntity>(Expression<Func<TEntity, DateTimeOffset>> memberAccessor, DateTimeOffset v, Func<Expression, Expression, BinaryExpression> buildExpression)
        where TEntity : class
        {
            Expression<Func<DateTimeOffset>> value = () => v;
            return Expression.Lambda<Func<TEntity, bool>>(
                buildExpression(memberAccessor.Body, value.Body),
                memberAccessor.Parameters.Single());
        }

        /// <summary>
        /// Non-nullable DateTimeOffset member with optional bounds; each present bound adds an
        /// inclusive comparison.
        /// </summary>
        public static Expression<Func<TEntity, bool>> InRange<TEntity>(
            Expression<Func<TEntity, DateTimeOffset>> sourceMemberAccessor,
            Range<DateTimeOffset?> range)
        where TEntity : class
        {
            return CreateInNullableRangeExpression(
                sourceMemberAccessor,
                range,
                (value, memberAccessor, compareExpression) =>
                {
                    return CreateDateExpression(memberAccessor, value, compareExpression);
                });
        }

        public static Expression<Func<TEntity, bool>> InRange<TEntity>(
            Expression<Func<TEntity, DateTimeOffset?>> sourceMemberAccessor,
            Range<DateTimeOffset?> range)
        where TEntity : class
        {
            return CreateInNullableRangeExpression(
                sourceMemberAccessor,
                range,
                (value, memberAccessor, compareExpression) =>
                {
                    // The nullable member is converted to DateTimeOffset, because Expression
                    // comparison nodes need both operands to have the same type.
                    Expression<Func<DateTimeOffset>> valueExp = () => value;
                    return Expression.Lambda<Func<TEntity, bool>>(
                        compareExpression(Expression.Convert(memberAccessor.Body, typeof(DateTimeOffset)), valueExp.Body),
                        memberAccessor.Parameters.Single());
                });
        }

        /// <summary>
        /// Both bounds are always applied. Example: from 1 Jan to 31 Jan gives member &gt;= from
        /// AND member &lt;= to, so both endpoints match.
        /// </summary>
        public static Expression<Func<TEntity, bool>> InRange<TEntity>(
            Expression<Func<TEntity, DateTimeOffset>> memberAccessor,
            Range<DateTimeOffset> range)
            where TEntity : class
        {
            ConstraintBuilderPreconditions.EnsureBodyIsMemberExpression(memberAccessor, nameof(memberAccessor));
            var (from, to) = range;

            return PredicateBuilder.True<TEntity>()
                .And(CreateDateExpression(memberAccessor, from, Expression.GreaterThanOrEqual))
                .And(CreateDateExpression(memberAccessor, to, Expression.LessThanOrEqual));
        }

        /// <summary>
        /// Same as the other nullable-bound overloads, for an int member with no conversion needed.
        /// </summary>
        public static Expression<Func<TEntity, bool>> InRange<TEntity>(
            Expression<Func<TEntity, int>> sourceMemberAccessor,
            Range<int?> range)
        where TEntity : class
        {
            return CreateInNullableRangeExpression(
                sourceMemberAccessor,
                range,
                (value, memberAccessor, compareExpression) =>
                {
                    Expression<Func<int>> valueExp = () => value;
                    return Expression.Lambda<Func<TEntity, bool>>(
                        compareExpression(memberAccessor.Body, valueExp.Body),
                        memberAccessor.Parameters.Single());
                });
        }

        public static Expression<Func<TEntity, bool>> InRange<TEntity>(
            Expression<Func<TEntity, DateTime>> sourceMemberAccessor,
            Range<DateTime?> range)
        where TEntity : class
        {
            return CreateInNullableRangeExpression(
                sourceMemberAccessor,
                range,
                (value, memberAccessor, compareExpression) =>
                {
                    Expression<Func<DateTime>> valueExp = () => value;
                    return Expression.Lambda<Func<TEntity, bool>>(
                        compareExpression(memberAccessor.Body, valueExp.Body),
                        memberAccessor.Parameters.Single());
                });
        }

        public static Expression<Func<TEntity, bool>> InRange<TEntity>(
            Expression<Func<TEntity, decimal>> sourceMemberAccessor,
            Range<decimal?> range)
        where TEntity : class
        {
            return CreateInNullableRangeExpression(
                sourceMemberAccessor,
                range,
                (value, memberAccessor, compareExpression) =>
                {
                    Expression<Func<decimal>> valueExp = () => value;
                    return Expression.Lambda<Func<TEntity, bool>>(
                        compareExpression(memberAccessor.Body, valueExp.Body),
                        memberAccessor.Parameters.Single());
                });
        }

        /// <summary>
        /// decimal? member: the body is converted to decimal to match the captured decimal bound.
        /// </summary>
        public static Expression<Func<TEntity, bool>> InRange<TEntity>(
            Expression<Func<TEntity, decimal?>> sourceMemberAccessor,
            Range<decimal?> range)
        where TEntity : class
        {
            return CreateInNullableRangeExpression(
                sourceMemberAccessor,
                range,
                (value, memberAccessor, compareExpression) =>
                {
                    Expression<Func<decimal>> valueExp = () => value;
                    return Expression.Lambda<Func<TEntity, bool>>(
                        compareExpression(Expression.Convert(memberAccessor.Body, typeof(decimal)), valueExp.Body),
                        memberAccessor.Parameters.Single());
                });
        }

        /// <summary>
        /// int? member compared to int bounds after the same conversion.
        /// </summary>
        public static Expression<Func<TEntity, bool>> InRange<TEntity>(
            Expression<Func<TEntity, int?>> sourceMemberAccessor,
            Range<int?> range)
        where TEntity : class
        {
            return CreateInNullableRangeExpression(
                sourceMemberAccessor,
                range,
                (value, memberAccessor, compareExpression) =>
                {
                    Expression<Func<int>> valueExp = () => value;
                    return Expression.Lambda<Func<TEntity, bool>>(
                        compareExpression(Expression.Convert(memberAccessor.Body, typeof(int)), valueExp.Body),
                        memberAccessor.Parameters.Single());
                });
        }

        /// <summary>
        /// Shared helper: starts from True and ANDs one inclusive comparison per bound that has a
        /// value. createSubExpression receives the unwrapped bound, the accessor and the comparison
        /// factory. Example: From 5, To null gives member &gt;= 5 only; with both bounds null, the
        /// result is the True seed and matches everything.
        /// </summary>
        public static Expression<Func<TEntity, bool>> CreateInNullableRangeExpression<TEntity, TMember, TFilterValue>(
            Expression<Func<TEntity, TMember>> memberAccessor,
            Range<TFilterValue?> range,
            Func<TFilterValue, Expression<Func<TEntity, TMember>>, Func<Expression, Expression, BinaryExpression>, Expression<Func<TEntity, bool>>> createSubExpression)
        where TEntity : class
        where TFilterValue : struct
        {
            var resultPredicate = PredicateBuilder.True<TEntity>();

            // The pattern match both tests HasValue and unwraps the bound into a TFilterValue.
            if (range.From is TFilterValue from)
            {
                resultPredicate = resultPredicate.And(createSubExpression(from, memberAccessor, Expression.GreaterThanOrEqual));
            }

            if (range.To is TFilterValue to)
            {
                resultPredicate = resultPredicate.And(createSubExpression(to, memberAccessor, Expression.LessThanOrEqual));
            }

            return resultPredicate;
        }

        /// <summary>
        /// Builds member != null on the accessor's own parameter.
        /// </summary>
        public static Expression<Func<TEntity, bool>> NotNull<TEntity>(Expression<Func<TEntity, int?>> memberAccessor)
            where TEntity : class
        {
            return Expression.Lambda<Func<TEntity, bool>>(
                Expression.NotEqual(memberAccessor.Body, Expression.Constant(null)),
                memberAccessor.Parameters.Single());
        }

        /// <summary>
        /// Chooses the predicate by filter.Kind. Pattern calls string.Contains with the pattern
        /// value, HasNoValue tests for null or empty, and HasValue negates that test.
        /// </summary>
        public static Expression<Func<TEntity, bool>> Matches<TEntity>(Expression<Func<TEntity, string?>> memberAccessor, StringFilter filter)
        where TEntity : class, IDomainEntity
        {
            switch (filter.Kind)
            {
                case StringFilterKind.Pattern:
                    // The pattern is embedded as an Expression.Constant, unlike the list and range
                    // values, which are captured variables.
                    return Expression.Lambda<Func<TEntity, bool>>(
                        Expression.Call(memberAccessor.Body, typeof(string).GetMethod("Contains", new[] { typeof(string) })!, Expression.Constant(filter.Pattern!.Value)),
                        memberAccessor.Parameters.Single());
                case StringFilterKind.HasNoValue:
                    return IsNullOrEmpty(memberAccessor);
                case StringFilterKind.HasValue:
                    return IsNullOrEmpty(memberAccessor).Not();
                default:
                    // Any StringFilterKind not handled above throws through
                    // ExhaustiveMatch.Failed.
                    throw ExhaustiveMatch.Failed(filter.Kind);
            }
        }

        /// <summary>
        /// Combines member == null and member == "" with an Or node on the shared parameter.
        /// </summary>
        private static Expression<Func<TEntity, bool>> IsNullOrEmpty<TEntity>(Expression<Func<TEntity, string?>> memberAccessor)
            where TEntity : class, IDomainEntity
        {
            var nullPredicate = Expression.Equal(memberAccessor.Body, Expression.Constant(null, typeof(string)));
            var emptyPredicate = Expression.Equal(memberAccessor.Body, Expression.Constant(string.Empty));
            return Expression.Lambda<Func<TEntity, bool>>(
                Expression.Or(nullPredicate, emptyPredicate),
                memberAccessor.Parameters.Single());
        }

        /// <summary>
        /// Builds collection.Any(element =&gt; all criteria) by ANDing every criterion onto a True
        /// seed.
        /// </summary>
        public static Expression<Func<TEntity, bool>> Any<TEntity, TElement>(
            Expression<Func<TEntity, IEnumerable<TElement>>> enumerableMemberAccessor,
            IList<Expression<Func<TElement, bool>>> criteria)
            where TEntity : class, IDomainEntity
        {
            ConstraintBuilderPreconditions.EnsureBodyIsMemberExpression(enumerableMemberAccessor, nameof(enumerableMemberAccessor));

            // With an empty criteria list the inner predicate stays True, so the result only needs
            // the collection to have at least one element.
            var innerCriteria = PredicateBuilder.True<TElement>();

            foreach (var innerCriterion in criteria)
            {
                innerCriteria = innerCriteria.And(innerCriterion);
            }

            return Expression.Lambda<Func<TEntity, bool>>(
                Expression.Call(ConstraintBuilderMethodInfos.MiGenericAny.MakeGenericMethod(typeof(TElement)), enumerableMemberAccessor.Body, innerCriteria),
                enumerableMemberAccessor.Parameters.Single());
        }
    }
}
