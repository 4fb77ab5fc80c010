namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>Row counts for a catalog snapshot.</summary>
public sealed record CatalogInfo(long Products, long Barcodes, long Discounts);
