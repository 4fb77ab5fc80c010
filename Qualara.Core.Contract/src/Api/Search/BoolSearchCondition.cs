/*
 * Pairs a field with a boolean to match; Accept passes the condition to the builder's Build
 * overload for this type, which returns the LINQ expression.
 */
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Api.Search;

public class BoolSearchCondition : ISearchConditionWithField
{
    public required FieldDescriptor Field { get; set; }

    public required bool Value { get; set; }

    public Expression Accept<TEntity>(ISearchExpressionBuilder<TEntity> builder) => builder.Build(this);
}
