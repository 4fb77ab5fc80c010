/*
 * Holds a field and a list of strings; Accept routes the condition to the builder's Build overload
 * for this type.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Api.Search;

public class StringListSearchCondition : ISearchConditionWithField
{
    public required FieldDescriptor Field { get; set; }
    public required IList<string> Values { get; set; }
    public Expression Accept<TEntity>(ISearchExpressionBuilder<TEntity> builder) => builder.Build(this);
}
