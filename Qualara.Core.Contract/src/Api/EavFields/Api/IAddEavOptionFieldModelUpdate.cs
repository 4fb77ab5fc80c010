namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// Adds one choice to an options field. All three values are required.
/// </summary>
public interface IAddEavOptionFieldModelUpdate
{
    /// <summary>
    /// Internal stable identifier (a.k.a. code).
    /// Should persist across translations, renames.
    ///
    /// Example: IsStatusApproved = true.
    /// </summary>
    string SystemName { get; init; }

    /// <summary>
    /// Human-readable field title.
    /// Format: depends on locale (sentence case / title case / locale style).
    ///
    /// Example: "Status approved?".
    /// </summary>
    string DisplayName { get; init; }

    /// <summary>
    /// Display / sorting order.
    /// Unit: integer position in UI (task lists, entry lists).
    /// </summary>
    int Order { get; init; }
}
