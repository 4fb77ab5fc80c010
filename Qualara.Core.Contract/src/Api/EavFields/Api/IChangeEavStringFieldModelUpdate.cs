namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// Optional&lt;string?&gt; separates unset (keep) from explicitly clearing the default to null.
/// </summary>
public interface IChangeEavStringFieldModelUpdate
{
    /// <summary>
    /// The value that is set in a form field when creating a new entity and no value has been set yet.
    /// </summary>
    Optional<string?> DefaultValue { get; init; }

    /// <summary>
    /// Inclusive lower bound of string length.
    /// Unit: Characters (not graphemes, not bytes).
    /// </summary>
    Optional<int> MinLength { get; init; }

    /// <summary>
    /// Inclusive upper bound of string length.
    /// Unit: Characters (not graphemes, not bytes).
    ///
    /// Different apps have different upper bounds for string lengths, and some don't even have an upper bound, despite storage column size limits.
    /// To guarantee values from one client can be used in other clients, use the maximum of 420 chars here,
    /// as this equals the smallest column length for `NVARCHAR`.
    /// </summary>
    Optional<int> MaxLength { get; init; }
    
    /// <summary>
    /// Regular expression used to validate accepted strings.
    /// Example: ^[0-9]{3}$ => 123.
    /// </summary>
    Optional<string> RegExValidationRule { get; init; }
    
    /// <summary>
    /// Flags the string field to allow including it in searches.
    /// </summary>
    Optional<bool> IsSearchable { get; init; }
}
