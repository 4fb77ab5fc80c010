/*
 * Combines Func<T, bool> expression trees into a single lambda, so the result is still an
 * expression rather than a delegate. Compose rewrites the second lambda's parameters to the
 * first's through ParameterRebinder, then joins the two bodies with a merge function. And and Or
 * pass Expression.And and Expression.Or as that function, and Not wraps the body in
 * Expression.Not.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Qualara.Core.Util
{
    public static class ExpressionExtensions
    {
        public static Expression<T> Compose<T>(this Expression<T> first,
            Expression<T> second, Func<Expression, Expression, Expression> merge)
        {
            // Pairs parameters by position, so the second's i-th parameter maps to the first's
            // i-th; without this, the merged body would refer to parameters the new lambda does
            // not declare.
            Expression secondBody =
                ParameterRebinder.ReplaceParameters(
                    first.Parameters.Select((f, i) =>
                        new
                        {
                            f,
                            s = second.Parameters[i],
                        }).ToDictionary(p => p.s, p => p.f),
                    second.Body);

            return Expression.Lambda<T>(merge(first.Body, secondBody), first.Parameters);
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> first,
            Expression<Func<T, bool>> second)
        {
            return first.Compose(second, Expression.And);
        }

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> first,
            Expression<Func<T, bool>> second)
        {
            return first.Compose(second, Expression.Or);
        }

        /// <summary>
        /// Negates the predicate.
        /// </summary>
        public static Expression<Func<T, bool>> Not<T>(this Expression<Func<T, bool>> expression)
        {
            UnaryExpression negated = Expression.Not(expression.Body);
            return Expression.Lambda<Func<T, bool>>(negated, expression.Parameters);
        }
    }
}
