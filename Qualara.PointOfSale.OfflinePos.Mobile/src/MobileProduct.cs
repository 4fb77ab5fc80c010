namespace Qualara.PointOfSale.OfflinePos.Mobile;

/// <summary>Ein Artikel für die Mobilansicht mit optionaler Variante, Identifier und Preis.</summary>
public sealed record MobileProduct(
    int ProductId, int? VariantId, string Name, string? Identifier, decimal? Price);
