namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>What goes on one shelf or product label; the variant's fields are null for a product without variants.</summary>
public sealed record LabelData(
    string Identifier,
    string DisplayName,
    string? Barcode,
    decimal? SalesPrice,
    decimal? ListSalesPrice,
    string? VariantIdentifier,
    string? VariantName,
    string? Location);
