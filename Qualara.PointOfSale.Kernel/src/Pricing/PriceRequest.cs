/*
 * Gathers every input of one price calculation in an init-only record. Product price info, product
 * sales price and rounding mode must be set at creation. Variant, instance, customer, VAT and
 * override prices are nullable and stay null when absent.
 */
namespace Qualara.PointOfSale.Kernel.Pricing;

public sealed record PriceRequest
{
    public required SalesPriceInfo ProductPriceInfo { get; init; }
    public required decimal ProductSalesPrice { get; init; }
    public SalesPriceInfo? VariantPriceInfo { get; init; }
    public PriceInstance? Instance { get; init; }
    public decimal? ProductCostPrice { get; init; }
    public decimal? VariantCostPrice { get; init; }
    /// <summary>
    /// Plain bool, so it is false unless set.
    /// </summary>
    public bool IsInstancePurchaseBack { get; init; }
    public decimal? PurchaseBackCostPrice { get; init; }
    public decimal? SupplementsTotalPrice { get; init; }
    public decimal? CustomPrice { get; init; }
    public decimal? RelatedProductPrice { get; init; }
    public decimal? BarcodePrice { get; init; }
    public decimal? StockSalesPrice { get; init; }
    public PriceCustomer? Customer { get; init; }
    public bool IsSoldWithoutVatByDefault { get; init; }
    public decimal? VatRate { get; init; }
    public decimal? OriginalVatRate { get; init; }
    /// <summary>
    /// Also false by default.
    /// </summary>
    public bool ForceOrdinalPrice { get; init; }
    public required MoneyRoundingMode RoundingMode { get; init; }
}
