namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// Integer counterpart of the decimal options. Bounds are inclusive, and unset members stay
/// unchanged.
/// </summary>
public interface IChangeEavIntFieldModelUpdate
{
    /// <summary>
    /// The value that is set in a form field when creating a new entity and no value has been set yet.
    /// Format: depends on locale (1,234 // 1 234 // ١٢٣٤ // etc.)                                                                                                            
    /// </summary>
    Optional<int> DefaultValue { get; init; }

    /// <summary>
    /// Minimum value allowed (inclusive).
    /// Format: depends on locale (1,234 // 1 234 // ١٢٣٤ // etc.)
    /// </summary>
    Optional<int> MinValue { get; init; }

    /// <summary>
    /// Maximum value allowed (inclusive).
    /// Format: depends on locale (1,234 // 1 234 // ١٢٣٤ // etc.)
    /// Example: 100 => 100.
    /// </summary>
    Optional<int> MaxValue { get; init; }
    
    /// <summary>
    /// Whether negative values are allowed.
    /// </summary>
    Optional<bool> AllowNegative { get; init; }
}
