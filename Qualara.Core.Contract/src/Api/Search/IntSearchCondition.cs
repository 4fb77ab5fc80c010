/*
 * Pairs a field with one int; Accept makes the builder choose its Build overload for this type.
 */
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Api.Search;

public class IntSearchCondition : ISearchConditionWithField
{
    public required FieldDescriptor Field { get; set; }
    public required int Value { get; set; }
    public Expression Accept<TEntity>(ISearchExpressionBuilder<TEntity> builder) => builder.Build(this);
}
