namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// Source data used to group sale lines.
/// </summary>
public sealed record LineGroupingSource(
    int ProductId,
    int? VariantId,
    string? Name,
    string? Identifier,
    decimal UnitPrice,
    decimal Quantity,
    bool IsPrintNeeded);
