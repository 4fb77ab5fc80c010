/*
 * Pairs a field with a decimal value to match and gets its expression from the builder's Build
 * overload for this type through Accept.
 */
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Api.Search;

public class DecimalSearchCondition : ISearchConditionWithField
{
    public required FieldDescriptor Field { get; set; }

    public required decimal Value { get; set; }

    public Expression Accept<TEntity>(ISearchExpressionBuilder<TEntity> builder) => builder.Build(this);
}
