/*
 * Has only a field and no value; the builder's matching Build overload forms the expression.
 */
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Api.Search;

public class NotNullSearchCondition : ISearchConditionWithField
{
    public required FieldDescriptor Field { get; set; }

    public Expression Accept<TEntity>(ISearchExpressionBuilder<TEntity> builder) => builder.Build(this);
}
