using Qualara.EconomicClient.Models.QueryFilters;

namespace Qualara.EconomicClient.Facade;

/// <summary>
/// Represents a string filter part used in querying operations.
/// </summary>
public sealed class StringFilterPart : QueryStringCriteriaPart
{
    /// <summary>
    /// The allowed operators are EQ, GT, GE, LT, LE, IN and LIKE, but nothing here enforces that
    /// list.
    /// </summary>
    private readonly string _op;
    private readonly string _value;

    /// <summary>
    /// Represents a string filter part used in querying operations.
    /// </summary>
    /// <param name="propertyName">The name of the property to be filtered.</param>
    /// <param name="op">The operator to be used in filtering. Available operators: EQ, GT, GE, LT, LE, IN, LIKE</param>
    /// <param name="value">The filter value to be used.</param>
    public StringFilterPart(string propertyName, string op, string value) : base(propertyName)
    {
        // Neither operator nor value is checked or escaped here; both are returned exactly as
        // given when the filter text is built.
        _op = op;
        _value = value;
    }

    /// <summary>
    /// Gets the operator to be used in filtering query results. Available operators: EQ, GT, GE, LT, LE, IN, LIKE
    /// </summary>
    public override string Operator => _op;

    /// <inheritdoc />
    public override string FormattedValue => _value;
}
