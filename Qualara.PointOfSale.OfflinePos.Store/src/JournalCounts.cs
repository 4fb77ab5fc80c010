namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>Counts for the operator-facing sync notices.</summary>
public sealed record JournalCounts(int Pending, int Conflicts, int Failed);
