/*
 * Immutable records carry the results of stock-value steps (reconciliation preconditions, moving
 * negative stock, report generation) and single stock movement rows, reporting failure through
 * Error strings or lists.
 */
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.StockValue
{
    public sealed record ReconciliationPreconditionsResult(int UnbookedStockDraftEntryCount, decimal UnbookedStockDraftCostValue, int UnbookedStockAccountDraftEntryCount, decimal UnbookedStockAccountDraftAmount, IReadOnlyList<string> StockAccountNumbers, bool HasBlockingItems, string Error);
    public sealed record MoveNegativeStockResult(bool Success, string JobResult, IReadOnlyList<string> Errors);
    public sealed record StockValueReportResult(string FilePath, string Error);

    /// <summary>
    /// Both dates are held as strings, and AppendixNo and SupplierActorId are nullable, so a row
    /// can lack them.
    /// </summary>
    public sealed record StockMovementRow(
        string StockDate, string BookDate, int? AppendixNo, string Location, string SerialNumber,
        string CreatedByUser, bool IsManual, string SourceType, string SourceNumber, string Kind,
        decimal Count, decimal CostPrice, decimal CostAmount, int? SupplierActorId, string Description);
}
