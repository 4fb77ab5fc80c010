namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// One local product search result: the columns the POS product card needs,
/// without resolving the variant into a full cart line. A defensive copy of the
/// storage row, mirroring the Inventory device's <c>LocalProductHit</c>, so the
/// Avalonia layer never sees the SQLite rows type.
///
/// Search returns the <i>matching variant</i> when there is one (picking
/// "cola" yields cola, not cola plus its supplier-A and supplier-B variants);
/// <see cref="VariantId"/> is null for a product without variants, where the
/// product is also the variant. The no-hit result is an empty list, not a
/// null.
/// </summary>
/// <param name="ProductId">Local authority id of the product.</param>
/// <param name="VariantId">Local id of the matching variant; null when the
/// product matched directly and has no variants.</param>
/// <param name="Name">Product name.</param>
/// <param name="VariantName">The variant's name, e.g. "bread" for the
/// WhiteBread/bread pair; null for a variantless product.</param>
/// <param name="Identifier">The variant's identifier/barcode — the identifier
/// the product was found by; empty for a variantless product.</param>
/// <param name="Price">Selling price at the site the device is priced for;
/// null when the catalog has no price_history row for it there.</param>
/// <param name="Stock">On-hand stock; null is "stock not tracked".</param>
/// <param name="HasVariants">More than one variant — show a variant chooser.
/// </param>
public sealed record ProductHit(
    int ProductId,
    int? VariantId,
    string Name,
    string? VariantName,
    string Identifier,
    decimal? Price,
    decimal? Stock,
    bool HasVariants)
{
    /// <summary>Campaign-discounted price, where the variant contract exposes
    /// campaign prices (variants do; the product-direct contract does not).
    /// </summary>
    public decimal? CampaignPrice { get; init; }

    /// <summary>Primary image id for the thumbnail, when known.</summary>
    public int? ImageId { get; init; }

    /// <summary>Variant Enabled flag.</summary>
    public bool IsEnabled { get; init; } = true;
}
