/*
 * Pairs a field with a list of integers; Accept reaches the builder's Build overload for this
 * exact type, so it is handled apart from CatalogsSearchCondition despite having the same shape.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Api.Search;

public class CatalogsInclusiveSearchCondition : ISearchConditionWithField
{
    public required FieldDescriptor Field { get; set; }

    public required IList<int> Values { get; set; }

    public Expression Accept<TEntity>(ISearchExpressionBuilder<TEntity> builder) => builder.Build(this);
}
