namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One variant product as the editor shows it.
/// </summary>
public sealed record VariantRow(
   int Id,
   string? Name,
   string? Identifier,
   string? Gtin,
   decimal? CostPrice,
   bool IsEnabled);
