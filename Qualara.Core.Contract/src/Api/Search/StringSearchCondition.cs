/*
 * Holds a field, a string value and a StringOperations choice; Accept passes the condition to the
 * builder's matching Build overload to produce the expression.
 */
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Api.Search;

public class StringSearchCondition : ISearchConditionWithField
{
    public required FieldDescriptor Field { get; set; }
    public required StringOperations Operation { get; set; }
    public required string Value { get; set; }
    public Expression Accept<TEntity>(ISearchExpressionBuilder<TEntity> builder) => builder.Build(this);
}
