using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.SyncTool.Ai.StockValue;

/// <summary>
/// The single read-only explanation the admin AI tool returns for one product's FIG-vs-FIFO diff.
/// Contains ids, codes, numbers and neutral labels only — never product master free text or
/// document reference text, which would reopen the prompt-injection path.
/// </summary>
[ExcludeFromCodeCoverage]
public sealed record StockDiscrepancyExplanation(
    string? Identifier,
    string? ProductName,
    int ProductId,
    string? Location,
    decimal? ActualStockValue,
    decimal? FifoStockValue,
    decimal? Diff,
    decimal TotalStockCount,
    int EntryCount,
    int AdjustmentEntryCount,
    int ZeroCostReceiptCount,
    int DistinctPurchaseCostPriceCount,
    int FailedAdjustmentRequisitionCount,
    string? FailedAdjustmentSampleError,
    int BlockedAdjustmentCount,
    bool AutoAdjustmentEnabled,
    IReadOnlyList<StockLocationBreakdown> PerLocation,
    IReadOnlyList<StockMovementRow> RecentMovements,
    IReadOnlyList<string> Signals,
    bool Truncated,
    IReadOnlyList<CostPriceAdjustmentRow> CostPriceAdjustments,
    bool HasSerialStock,
    bool HasNegativeStock,
    decimal NegativeStockValue,
    bool RecommendStatusCount,
    string? LastStatusCountDate,
    string RecommendedHandling,
    string? Error);

/// <summary>
/// Aggregated stock-adjustment worker/ledger diagnostics over a window (distinct from the
/// per-product discrepancy explanation): how many requisitions are pending/failed, a recent
/// failure sample, blocked-adjustment count, and actionable signals such as a worker toggle
/// that is still off. Ids, codes, numbers and neutral labels only.
/// </summary>
[ExcludeFromCodeCoverage]
public sealed record StockAdjustmentDiagnostics(
    int PendingRequisitionCount,
    int FailedRequisitionCount,
    string? FailedRequisitionSampleError,
    int BlockedAdjustmentCount,
    IReadOnlyList<string> Signals,
    string? Error);
