namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// One receipt line for the part printout: the product, its variant when
/// there is one, the quantity, and whether the part needs printing.
/// </summary>
public sealed record GroupedPart(int ProductId, int? VariantId, decimal Quantity, bool IsPrintNeeded);
