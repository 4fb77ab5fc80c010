/*
 * Gets the member name from a lambda such as x => x.Name. It first strips a conversion such as x
 * => (object)x.Age, then takes the left side of an equality such as x => x.Id == 5.
 */
using System;
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Reflection;

public static class ExpressionExtensions
{
    public static string GetPropertyName<TArg, T>(this Expression<Func<TArg, T>> expression)
    {
        Expression body = expression.Body;

        if (body.NodeType == ExpressionType.Convert)
        {
            body = ((UnaryExpression)body).Operand;
        }

        if(body.NodeType == ExpressionType.Equal)
        {
            body = ((BinaryExpression)body).Left;
        }

        // Any other body shape, such as a method call, makes this cast throw InvalidCastException.
        return ((MemberExpression) body).Member.Name;
    }
}
