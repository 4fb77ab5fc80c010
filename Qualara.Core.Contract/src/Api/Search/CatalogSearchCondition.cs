/*
 * Pairs a field with one integer value; Accept passes the condition to the builder's Build
 * overload for this type, which yields the expression.
 */
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Api.Search;

public class CatalogSearchCondition : ISearchConditionWithField
{
    public required FieldDescriptor Field { get; set; }

    public required int Value { get; set; }

    public Expression Accept<TEntity>(ISearchExpressionBuilder<TEntity> builder) => builder.Build(this);
}
