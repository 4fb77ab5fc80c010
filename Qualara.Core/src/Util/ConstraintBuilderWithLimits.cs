/*
 * Builds LINQ predicate expressions that test whether an entity member, or any element of a member
 * collection, equals one of a list of values. Lists up to a fixed size are handed to
 * ConstraintBuilder together with a sentinel value. Longer lists become a single
 * Enumerable.Contains or nested Enumerable.Any call with the value list embedded as one constant.
 * Each public overload ends up in one of the two general methods, which first check that the
 * accessor bodies are member accesses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Qualara.Core.Contract;

namespace Qualara.Core.Util
{
    public static class ConstraintBuilderWithLimits
    {
        /// <summary>
        /// Value counts up to and including these limits go to ConstraintBuilder; from 201 values
        /// on, In and AnyIn build their own expression.
        /// </summary>
        public static readonly int SubExpressionLimitForIn = 200;
        public static readonly int SubExpressionLimitForAnyIn = 200;

        /// <summary>
        /// Overload for members whose type already matches the values: the identity conversion
        /// leaves the member body unchanged.
        /// </summary>
        public static Expression<Func<TEntity, bool>> In<TEntity, TValue>(
            Expression<Func<TEntity, TValue>> memberAccessor,
            IEnumerable<TValue> values,
            TValue sentinelValue)
            where TEntity : class
        {
            return In(memberAccessor, values, it => it, sentinelValue);
        }

        /// <summary>
        /// memberBodyConvertFunc turns the member access into an expression of type TValue, so a
        /// member of one type can be compared with values of another; on the long-list path
        /// Expression.Call rejects a converted body of any other type.
        /// </summary>
        public static Expression<Func<TEntity, bool>> In<TEntity, TSourceValue, TValue>(
            Expression<Func<TEntity, TSourceValue>> memberAccessor,
            IEnumerable<TValue> values,
            Func<Expression, Expression> memberBodyConvertFunc,
            TValue sentinelValue)
            where TEntity : class
        {
            // Fails with ArgumentException before anything is built, for example for it => it.Id +
            // 1, whose body is a binary expression.
            ConstraintBuilderPreconditions.EnsureBodyIsMemberExpression(memberAccessor);

            // Count() enumerates the values here, and whichever path follows enumerates them
            // again.
            if (values.Count() <= SubExpressionLimitForIn)
            {
                return ConstraintBuilder.In(memberAccessor, values, memberBodyConvertFunc, sentinelValue);
            }

            // Closes Contains<TSource>(source, value) over TValue.
            var miContains = ConstraintBuilderMethodInfos.MiGenericContains.MakeGenericMethod(typeof(TValue));

            // For 250 ids the result is entity => Enumerable.Contains(values,
            // convert(entity.Member)); the sequence object itself becomes the constant, and
            // sentinelValue is not used on this path.
            return Expression.Lambda<Func<TEntity, bool>>(
                Expression.Call(
                    miContains,
                    Expression.Constant(values),
                    memberBodyConvertFunc(memberAccessor.Body)),
                memberAccessor.Parameters.Single()
                );
        }

        public static Expression<Func<TEntity, bool>> NotIn<TEntity, TValue>(
            Expression<Func<TEntity, TValue>> memberAccessor,
            IEnumerable<TValue> values,
            TValue sentinelValue)
            where TEntity : class
        {
            // Builds the In predicate and passes it through the Not extension, so the same size
            // limit and sentinel apply.
            return In(memberAccessor, values, sentinelValue).Not();
        }

        /// <summary>
        /// Shortcut for int members of domain entities, with 0 as the sentinel value.
        /// </summary>
        public static Expression<Func<TEntity, bool>> In<TEntity>(
            Expression<Func<TEntity, int>> memberAccessor,
            IEnumerable<int> values)
            where TEntity : class, IDomainEntity
        {
            return In(memberAccessor, values, 0);
        }

        /// <summary>
        /// Identity overload: the collection's elements themselves are compared with the values.
        /// </summary>
        public static Expression<Func<TEntity, bool>> AnyIn<TEntity, TValue>(
            Expression<Func<TEntity, IEnumerable<TValue>>> enumerableMemberAccessor,
            IEnumerable<TValue> values,
            TValue sentinelValue)
            where TEntity : class, IDomainEntity
        {
            return AnyIn(enumerableMemberAccessor, it => it, values, sentinelValue);
        }

        public static Expression<Func<TEntity, bool>> AnyIn<TEntity, TElement, TValue>(
            Expression<Func<TEntity, IEnumerable<TElement>>> enumerableMemberAccessor,
            Expression<Func<TElement, TValue>> elementMemberAccessor,
            IEnumerable<TValue> values,
            TValue sentinelValue)
            where TEntity : class, IDomainEntity
        {
            // Both accessors are checked before the size test, so a malformed accessor fails even
            // for short lists.
            ConstraintBuilderPreconditions.EnsureBodyIsMemberExpression(enumerableMemberAccessor,
                nameof(enumerableMemberAccessor));
            // An identity element accessor (it => it) compares the elements themselves.
            if (elementMemberAccessor.Body != elementMemberAccessor.Parameters.Single())
            {
                ConstraintBuilderPreconditions.EnsureBodyIsMemberExpression(elementMemberAccessor,
                    nameof(elementMemberAccessor));
            }

            if (values.Count() <= SubExpressionLimitForAnyIn)
            {
                return ConstraintBuilder.AnyIn(enumerableMemberAccessor, elementMemberAccessor, values, sentinelValue);
            }

            // Any<TSource>(source, predicate) is closed twice: over TElement for the entity's
            // collection and over TValue for the embedded value list.
            var anyTElementMethodInfo =
                ConstraintBuilderMethodInfos.MiGenericAny.MakeGenericMethod(typeof(TElement));
            var anyTValueMethodInfo =
                ConstraintBuilderMethodInfos.MiGenericAny.MakeGenericMethod(typeof(TValue));

            var valueParameter =
                Expression.Parameter(typeof(TValue));

            // For 300 values and accessor e => e.Code this yields entity =>
            // entity.Collection.Any(e => values.Any(v => e.Code == v)); with the identity accessor
            // the inner test is e == v. Expression.Equal needs the element member and TValue to
            // have compatible types, and reusing the accessors' own parameters keeps their bodies
            // bound.
            return Expression.Lambda<Func<TEntity, bool>>(
                Expression.Call(
                    anyTElementMethodInfo,
                    enumerableMemberAccessor.Body,
                    Expression.Lambda<Func<TElement, bool>>(
                        Expression.Call(
                            anyTValueMethodInfo,
                            Expression.Constant(values),
                            Expression.Lambda<Func<TValue, bool>>(
                                Expression.Equal(elementMemberAccessor.Body, valueParameter),
                                valueParameter)),
                        elementMemberAccessor.Parameters.Single())),
                enumerableMemberAccessor.Parameters.Single());
        }
    }
}
