/*
 * Expression visitor that swaps parameter nodes according to a map; ExpressionExtensions.Compose
 * uses it to make two lambdas share one parameter list.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Qualara.Core.Util
{
    public class ParameterRebinder : ExpressionVisitor
    {
        private readonly Dictionary<ParameterExpression, ParameterExpression> map;

        public ParameterRebinder(Dictionary<ParameterExpression, ParameterExpression> map)
        {
            // A null map becomes an empty one, so visiting leaves every parameter as it is.
            this.map = map ?? new Dictionary<ParameterExpression, ParameterExpression>();
        }

        public static Expression ReplaceParameters(Dictionary<ParameterExpression, ParameterExpression> map, Expression exp)
        {
            return new ParameterRebinder(map).Visit(exp);
        }

        protected override Expression VisitParameter(ParameterExpression p)
        {
            // Keys match by reference, so only those exact parameter instances are swapped, and
            // unmapped parameters pass through.
            if (map.TryGetValue(p, out var replacement))
            {
                p = replacement;
            }

            return base.VisitParameter(p);
        }
    }


}
