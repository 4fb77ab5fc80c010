namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Current sales price of a variant with the result code and the prices behind it.
/// </summary>
public class ProductVariantCurrentSalesPriceResult
{
    /// <summary>
    /// Gets or sets a code providing the reason of the result or giving additional information
    /// about the result which is important to the consumer in a non-localized form.
    /// </summary>
    public GetCurrentProductSalesPriceResultCode Code { get; set; }

    /// <summary>
    /// Gets or sets a value identifying the stock organizational unit or the variant.
    /// </summary>
    /// <remarks>
    /// If <see cref="Code"/> is <see cref="GetCurrentProductSalesPriceResultCode.ProductVariantNotFound"/>,
    /// this property contains the passed entity identifier. If the sales price is actually
    /// obtained, this property contains the loaded organizational unit identifier (not the global entity identifier).
    /// </remarks>
    public int EntityId { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the sales price is an interval price rather than an ordinal price.
    /// </summary>
    public bool IsIntervalPriceSelected { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether discounts may be configured in a way that
    /// the sales price gets negative even after reduction by the biggest discount.
    /// </summary>
    public bool IsRecommendedSalesPriceWithDiscountsTooBig { get; set; }

    /// <summary>
    /// Gets a value indicating WHETHER the <see cref="Code"/> is a success code.
    /// </summary>
    public bool IsSuccess { get; set; }

    /// <summary>
    /// Gets or sets the ordinal sales price.
    /// </summary>
    public decimal OrdinalSalesPrice { get; set; }

    /// <summary>
    /// Null when no ordinal price type applies.
    /// </summary>
    public int? OrdinalSalesPriceTypeId { get; set; }

    public int OrganizationalUnitId { get; set; }

    public ProductVariantSalesPricePreferences Preferences { get; set; }

    public int ProductVariantId { get; set; }

    /// <summary>
    /// Null when no discounted price is available.
    /// </summary>
    public decimal? RecommendedSalesPriceWithDiscounts { get; set; }

    /// <summary>
    /// Gets or sets the sales price.
    /// </summary>
    public decimal SalesPrice { get; set; }

    /// <summary>
    /// Gets or sets the sales price. Null is returned only if there is no sales price to provide.
    /// </summary>
    public decimal? SalesPriceOrNull { get; set; }

    /// <summary>
    /// Null when no price type was selected for the result.
    /// </summary>
    public int? SalesPriceTypeId { get; set; }

    public DateTimeOffset? SalesPriceUpdatedAt { get; set; }

    /// <summary>
    /// Null when no suggested net price behavior is set.
    /// </summary>
    public SuggestedNetPriceBehaviorKind? SuggestedNetPriceBehaviorKind { get; set; }
}
