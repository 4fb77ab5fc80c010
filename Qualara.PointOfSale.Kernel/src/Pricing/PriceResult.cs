/*
 * Immutable price outcome with ordinal price, interval and variant flags, and an optional
 * suggested net price.
 */
namespace Qualara.PointOfSale.Kernel.Pricing;

public sealed record PriceResult
{
	public required decimal Price { get; init; }
	public required decimal OrdinalPrice { get; init; }
	public required bool IsIntervalSalesPriceUsed { get; init; }
	/// <summary>
	/// Required yet nullable, so every initializer must set it, possibly to null.
	/// </summary>
	public required decimal? SalesPriceQuantity { get; init; }
	public required bool IsBasedOnVariantPrice { get; init; }
	public required SuggestedNetPrice? SuggestedNetPrice { get; init; }
}
