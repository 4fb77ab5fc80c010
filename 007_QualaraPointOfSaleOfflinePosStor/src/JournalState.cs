namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// Explicit values keep stored states stable; zero is Pending, the default.
/// </summary>
public enum JournalState
{
    Pending = 0,
    Applied = 1,
    Conflict = 2,
    Failed = 3,
    Dropped = 4,
}
