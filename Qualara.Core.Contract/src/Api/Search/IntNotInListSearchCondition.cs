/*
 * Same shape as the int-list condition, but Accept picks the builder's Build overload for this
 * distinct type.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Api.Search;

public class IntNotInListSearchCondition : ISearchConditionWithField
{
    public required FieldDescriptor Field { get; set; }
    public required IList<int> Values { get; set; }
    public Expression Accept<TEntity>(ISearchExpressionBuilder<TEntity> builder) => builder.Build(this);
}
