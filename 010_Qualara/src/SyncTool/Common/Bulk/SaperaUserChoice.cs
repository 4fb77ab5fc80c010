namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// Choice for a property pointing to a user.
/// </summary>
public sealed record SaperaUserChoice(string Login, string Name);
