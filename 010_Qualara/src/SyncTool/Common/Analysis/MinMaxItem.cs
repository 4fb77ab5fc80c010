/*
 * Immutable per-item record that the demand backtest reads; its Months list must contain every
 * forecast month for scoring.
 */
namespace Qualara.SyncTool.Common.Analysis;

public sealed record MinMaxItem(int OuId, string OuName, int ProductId, int? VariantId, string? Number, string? Name, int? CategoryId, string? CategoryName, int? SupplierId, string? SupplierName, decimal CostPrice, string Abc, decimal Stock, MinMaxPeriod Current, DateTime? FirstMovement, IReadOnlyList<MonthSales> Months);
