/*
 * Immutable description of one sellable catalog product or variant for the offline point of sale.
 * It carries booking and sale flags, phase-out data, price, discount facts, cost prices, stock and
 * accounting. Only AsksPhasedOut is computed, and it is computed from the other properties.
 */
using Qualara.PointOfSale.Kernel.Discounts;
using Qualara.PointOfSale.Kernel.Pricing;

namespace Qualara.PointOfSale.OfflinePos.Store;

public sealed record CatalogProduct
{
    public bool RequiresInstance { get; init; }
    public bool IsCustomerNeeded { get; init; }
    public bool CannotBeBooked { get; init; }
    /// <summary>
    /// IsPriceChangeAllowed and IsStockKind default to true when an initializer leaves them out.
    /// </summary>
    public bool IsPriceChangeAllowed { get; init; } = true;
    public string? SaleInformation { get; init; }
    public bool IsPhasedOut { get; init; }
    public DateTime? PhasedOutAt { get; init; }
    public int? PhasedOutReplacementId { get; init; }
    public bool IsStockProduct { get; init; }
    public bool IsStockKind { get; init; } = true;

    /// <summary>
    /// True only for a phased-out base product that is not a stock product holding at least one
    /// unit. For example, IsPhasedOut with VariantId null, IsStockProduct true and Stock 0.5 gives
    /// true. A null Stock makes Stock &gt;= 1 false, so it also gives true.
    /// </summary>
    public bool AsksPhasedOut => IsPhasedOut
        && VariantId is null
        && !(IsStockProduct && Stock >= 1);
    public int? ImageId { get; init; }
    public bool PrintsKitchenTicket { get; init; }
    public required int ProductId { get; init; }
    public int? VariantId { get; init; }
    public required string Name { get; init; }
    public string? VariantName { get; init; }
    public string? Identifier { get; init; }
    public required bool IsFractionalQuantityAllowed { get; init; }
    public required ProductPriceValue PriceValue { get; init; }
    public required DiscountProductFacts DiscountFacts { get; init; }
    public decimal? ProductCostPrice { get; init; }
    public decimal? VariantCostPrice { get; init; }
    public decimal? Stock { get; init; }
    public required ProductAccounting Accounting { get; init; }
}
