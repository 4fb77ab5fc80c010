/*
 * Immutable record telling whether a sales price lookup succeeded, with sales and ordinal prices,
 * interval selection and optional discount details.
 */
using Qualara.PointOfSale.Kernel.Discounts;

namespace Qualara.PointOfSale.Kernel.Pricing;

public sealed record SalesPriceInfo
{
	public required bool IsSuccess { get; init; }
	public required decimal SalesPrice { get; init; }
	public required decimal OrdinalSalesPrice { get; init; }
	public required bool IsIntervalPriceSelected { get; init; }
	/// <summary>
	/// The optional members left unset stay null.
	/// </summary>
	public decimal? SalesPriceQuantity { get; init; }
	public decimal? RecommendedSalesPriceWithDiscounts { get; init; }
	public SuggestedNetPriceBehaviorKind? SuggestedNetPriceBehaviorKind { get; init; }
}
