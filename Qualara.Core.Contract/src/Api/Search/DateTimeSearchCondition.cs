/*
 * Pairs a field, an operation and a value; Accept passes the condition to the builder's Build
 * overload for this type, which applies the operation when it builds the expression.
 */
using System;
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Api.Search;

public class DateTimeSearchCondition : ISearchConditionWithField
{
    public required FieldDescriptor Field { get; set; }

    public required DateTimeOperations Operation { get; set; }

    public required DateTimeOffset Value { get; set; }

    public Expression Accept<TEntity>(ISearchExpressionBuilder<TEntity> builder) => builder.Build(this);
}
