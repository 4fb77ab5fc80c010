namespace Qualara.SyncTool.Common.Session;

/// <summary>
/// A change to a sync entry's header row: whether a header row is set, and the value that was
/// cleared, if any.
/// </summary>
public readonly record struct HeaderRowChange(bool Set, string? ClearedValue)
{
    /// <summary>
    /// Nothing is set and nothing was cleared.
    /// </summary>
    public static readonly HeaderRowChange None = new(false, null);
}
