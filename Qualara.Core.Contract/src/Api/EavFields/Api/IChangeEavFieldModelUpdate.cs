namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// Shared renaming part for every field kind. Unset members stay unchanged.
/// </summary>
public interface IChangeEavFieldModelUpdate
{
    /// <summary>
    /// Human-readable field title.
    /// Format: depends on locale (sentence case / title case / locale style).
    /// </summary>
    Optional<string> DisplayName { get; init; }
    
    /// <summary>
    /// Optional help text explaining field value restrictions and the expected format.
    /// Format: depends on locale (sentence case / title case / locale style)
    /// </summary>
    Optional<string> Tooltip { get; init; }
}
