namespace Qualara.SyncTool.Common.Analysis;

/// <summary>
/// One downloaded price row — the raw material for pricing analysis.
/// </summary>
public sealed record PriceItem(
    int OuId,
    string OuName,
    int ProductId,
    int? VariantId,
    string? Number,
    string Name,
    int? CategoryId,
    string? CategoryName,
    int? SupplierId,
    string? SupplierName,
    string PriceType,
    decimal ListPrice,
    decimal VatRate,
    decimal CostPrice,
    decimal? CostPriceYearAgo,
    decimal? ListPriceYearAgo,
    decimal UnitsSold,
    decimal? AveragePaidPrice,
    decimal DiscountedShare,
    decimal Stock,
    decimal StockValue,
    int? DaysSinceLastSale);
