/*
 * Immutable record holding an entry count and cost amount for one kind, used for the result's
 * ByKind breakdown.
 */
namespace Qualara.SyncTool.Ai.StockValue;

public sealed record UnpostedStockEntryGroup(string Kind, int Count, decimal CostAmount);
