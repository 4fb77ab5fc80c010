/*
 * Pairs a field with lower and upper bounds and has the builder produce its expression through
 * Accept. The bounds are not required, so an unset bound stays default(DateTimeOffset).
 */
using System;
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Api.Search;

public class DateTimeInRangeSearchCondition : ISearchConditionWithField
{
    public required FieldDescriptor Field { get; set; }

    public DateTimeOffset LowerBound { get; set; }

    public DateTimeOffset UpperBound { get; set; }

    public Expression Accept<TEntity>(ISearchExpressionBuilder<TEntity> builder) => builder.Build(this);
}
