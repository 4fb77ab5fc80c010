/*
 * Builds size-limited In predicates for plain and nullable enum members by supplying the enum
 * value made from -1 as the sentinel and delegating to ConstraintBuilderWithLimits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Qualara.Core.Util
{
    public static class EnumConstraintBuilderWithLimits
    {
        public static Expression<Func<TEntity, bool>> In<TEntity, TMember>(
            Expression<Func<TEntity, TMember>> memberAccessor,
            IEnumerable<TMember> values)
            where TEntity : class
            where TMember : Enum
        {
            // Enum.ToObject creates the value even when no declared member has the number -1.
            var sentinelValue = (TMember)Enum.ToObject(typeof(TMember), -1);

            return ConstraintBuilderWithLimits.In(memberAccessor, values, sentinelValue);
        }

        public static Expression<Func<TEntity, bool>> In<TEntity, TMember>(
            Expression<Func<TEntity, TMember?>> memberAccessor,
            IEnumerable<TMember> values)
            where TEntity : class
            where TMember : struct, Enum
        {
            // Values are widened to TMember? to match the member's type; TValue then becomes
            // TMember?, and the sentinel converts implicitly to it.
            var actualValues = values.Cast<TMember?>();
            var sentinelValue = (TMember)Enum.ToObject(typeof(TMember), -1);

            return ConstraintBuilderWithLimits.In(memberAccessor, actualValues, sentinelValue);
        }
    }
}
