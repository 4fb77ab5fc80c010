namespace Qualara.SyncTool.Ai;

/// <summary>
/// One account-group pulldown row: the system name to send as a parameter value,
/// the display label, and whether the row is a system entry.
/// </summary>
public sealed record AccountGroupInfo(
    string SystemName,
    string DisplayName,
    bool IsSystem);
