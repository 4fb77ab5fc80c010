/*
 * Customer pricing options; only UseCostPrices must be set, PriceTypeAmount may be null.
 */
namespace Qualara.PointOfSale.Kernel.Pricing;

public sealed record PriceCustomer
{
    public required bool UseCostPrices { get; init; }
    public decimal? PriceTypeAmount { get; init; }
}
