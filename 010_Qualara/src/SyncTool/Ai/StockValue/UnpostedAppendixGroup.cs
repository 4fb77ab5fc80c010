/*
 * Immutable record with one appendix's source details, entry count and cost amount, listed in a
 * result's TopAppendices.
 */
namespace Qualara.SyncTool.Ai.StockValue;

public sealed record UnpostedAppendixGroup(
  int? AppendixNo,
  string SourceType,
  string? SourceNumber,
  string? FirstStockDate,
  int Count,
  decimal CostAmount);
