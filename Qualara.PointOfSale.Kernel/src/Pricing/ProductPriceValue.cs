/*
 * Immutable record grouping a product's sales and ordinal prices with their type ids, the selected
 * price kind and a discount selection result.
 */
using Qualara.PointOfSale.Kernel.Discounts;

namespace Qualara.PointOfSale.Kernel.Pricing;

public sealed record ProductPriceValue
{
	// Master product prices within the timeframe
	public decimal? SalesPriceAmount { get; init; }
	public decimal? OrdinalSalesPriceAmount { get; init; }
	public int? SalesPriceTypeId { get; init; }
	public int? OrdinalSalesPriceTypeId { get; init; }
	/// <summary>
	/// Only this member is required; every other member defaults to null or false when omitted.
	/// </summary>
	public required bool HasSalesPrice { get; init; }

	// Selected price kind
	public bool IsSalesPriceKindInterval { get; init; }
	public decimal? SalesPriceQuantity { get; init; }

	// Discount selection result
	public bool ApplyAsDiscount { get; init; }
	public SuggestedNetPriceBehaviorKind? SuggestedNetPriceBehaviorKind { get; init; }
}
