/*
 * Provides seeds for building predicates: constant true and false lambdas, and CreateAnd, which
 * folds any number of predicates onto True with ExpressionExtensions.And.
 */
using System;
using System.Linq.Expressions;

namespace Qualara.Core.Util
{
    /// <summary>
    /// Binary predicates build source: https://www.codeproject.com/articles/701404/building-binary-predicates-in-csharp
    /// </summary>
    public static class PredicateBuilder
    {
        public static Expression<Func<T, bool>> True<T>() { return f => true; }
        public static Expression<Func<T, bool>> False<T>() { return f => false; }

        public static Expression<Func<T, bool>> CreateAnd<T>(params Expression<Func<T, bool>>[] expressions)
        {
            // Starting from true means an empty argument list yields a predicate that accepts
            // everything; for (a, b) the result is (true & a) & b over True's parameter.
            Expression<Func<T, bool>> composedExpresion = True<T>();

            for (int i = 0; i < expressions.Length; i++)
            {
                composedExpresion = composedExpresion.And(expressions[i]);
            }

            return composedExpresion;
        }
    }
}
