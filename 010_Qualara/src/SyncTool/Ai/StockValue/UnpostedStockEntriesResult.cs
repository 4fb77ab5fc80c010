namespace Qualara.SyncTool.Ai.StockValue;

/// <summary>
/// Per-year breakdown of stock postings that were not included in the year's posting totals.
/// </summary>
public sealed record UnpostedStockEntriesResult(
    bool Analyzed,
    int Year,
    int TotalCount,
    int ScannedCount,
    bool Capped,
    decimal ScannedCostAmount,
    IReadOnlyList<UnpostedStockEntryGroup> ByKind,
    IReadOnlyList<UnpostedAppendixGroup> TopAppendices,
    string? Error);
