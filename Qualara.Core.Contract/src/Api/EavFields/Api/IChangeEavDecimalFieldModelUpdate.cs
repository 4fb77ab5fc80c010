namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// Partial update. Each unset Optional keeps the stored value, and bounds are inclusive.
/// </summary>
public interface IChangeEavDecimalFieldModelUpdate
{
    /// <summary>
    /// The value that is set in a form field when creating a new entity and no value has been set yet.
    /// Format: depends on locale (1,234.56 // 1 234,56 // ١٢٣.٤٦ // etc.)
    /// Example: 0 => 0.0000.
    /// </summary>                                                                                                                                                                    
    Optional<decimal> DefaultValue { get; init; }

    /// <summary>
    /// Minimum value allowed (inclusive).
    /// Format: depends on locale (1,234.56 // 1 234,56 // ١٢٣.٤٦ // etc.)
    /// Example: 0 (non-negative) => 0.0000.
    /// </summary>
    Optional<decimal> MinValue { get; init; }

    /// <summary>
    /// Maximum value allowed (inclusive).
    /// Format: depends on locale (1,234.56 // 1 234,56 // ١٢٣.٤٦ // etc.)
    /// Example: 100 => 100.0000.
    /// </summary>
    Optional<decimal> MaxValue { get; init; }

    /// <summary>
    /// Maximum decimal precision (number of fractional digits).
    /// Example: 0 (no decimals) => 100 !== 100.2
    /// Example: 1 (one decimal) => 100.1 is allowed but 100.12 not.
    /// Example: 2 (two decimals) => 100.12 => allowed but 100.123 not.
    ///
    /// If the fields holds 100 but the DecimalPlaces is increased to 2 later, all values of fields are displayed with 2 decimal as well: 100 => 100.00
    /// </summary>
    Optional<int> DecimalPlaces { get; init; }

    /// <summary>
    /// Whether negative values are allowed.
    /// </summary>
    Optional<bool> AllowNegative { get; init; }
}
