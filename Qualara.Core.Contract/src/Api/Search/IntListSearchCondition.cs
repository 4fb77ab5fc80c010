/*
 * Holds a field and a list of ints; Accept hands the condition to the builder's Build overload for
 * this type.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Api.Search;

public class IntListSearchCondition : ISearchConditionWithField
{
    public required FieldDescriptor Field { get; set; }
    public required IList<int> Values { get; set; }
    public Expression Accept<TEntity>(ISearchExpressionBuilder<TEntity> builder) => builder.Build(this);
}
