namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// The accounting/VAT details the receipt and the accounting system need to
/// account a line as sold: which sales account it belongs to, which VAT
/// percentage and VAT account apply, and whether the sale is outside VAT
/// (EU/Norway goods export — VAT 0 and a reverse-charge receipt notice).
///
/// Deliberately separate from <see cref="VariantDetail"/> and
/// <see cref="PricingSnapshot"/>, which serialise into the cart SDK's
/// <c>Content</c> blob: unknown JSON members there cannot survive a lossless
/// cart decode, and this data enters unknown carts through the opaque-cart
/// path.
/// </summary>
/// <param name="SalesAccountNumber">The product's sales account number — the
/// counter-account of a sold line; null when the product has no accounting
/// data, e.g. shipping or refund lines.</param>
/// <param name="VatRate">VAT percentage applied to the sale — 0 for sales
/// outside VAT (export, and not-for-resale strategies); null when unknown.
/// </param>
/// <param name="VatAccountNumber">The VAT account number taking the added
/// VAT; null when the sale carries no VAT.</param>
/// <param name="IsSoldWithoutVat">True when VAT does not apply to the sale
/// (EU/Norway export). The receipt view then draws the "reverse charge"
/// notice.</param>
/// <param name="OriginalVatRate">The product's own VAT percentage before any
/// strategy override, so the receipt can state which rate wasn't charged;
/// null when effective equals original or the rate is unknown.</param>
public sealed record ProductAccounting(
    string? SalesAccountNumber,
    decimal? VatRate,
    string? VatAccountNumber,
    bool IsSoldWithoutVat,
    decimal? OriginalVatRate)
{
    /// <summary>No accounting data available, e.g. before sync has run.
    /// Receipts then render the product's own rates.</summary>
    public static readonly ProductAccounting Unknown =
        new(null, null, null, false, null);
}
