/*
 * Guards expression builders by rejecting accessor lambdas whose body is not a direct member
 * access, naming the argument and the offending body in the ArgumentException message.
 */
using System;
using System.Linq.Expressions;

namespace Qualara.Core.Util
{
    internal static class ConstraintBuilderPreconditions
    {
        internal static void EnsureBodyIsMemberExpression<TSource, TMember>(
            Expression<Func<TSource, TMember>> memberAccessor,
            string memberAccessorName = null)
        {
            if (memberAccessor.Body is MemberExpression)
            {
                return;
            }

            // Without an explicit name the message uses the literal parameter name memberAccessor.
            if (memberAccessorName == null)
            {
                memberAccessorName = nameof(memberAccessor);
            }

            throw new ArgumentException($"{memberAccessorName}.{memberAccessor.Body} must be a {nameof(MemberExpression)}");
        }
    }
}
