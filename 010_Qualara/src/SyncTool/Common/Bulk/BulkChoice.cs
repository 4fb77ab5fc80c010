namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// One choice option stripped to what the sheets need.
/// </summary>
public sealed record BulkChoice(int Id, string SystemName, string DisplayName);
