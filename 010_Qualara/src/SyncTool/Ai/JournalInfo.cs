namespace Qualara.SyncTool.Ai;

/// <summary>
/// A single accounting journal: the value to send as an action parameter plus the display
/// fields, an optional kind and an optional id.
/// </summary>
public sealed record JournalInfo(
    string ParameterValue,
    string DisplayName,
    string OrganizationalUnit,
    string Kind = null,
    int? Id = null);
