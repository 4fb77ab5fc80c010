/*
 * Price data for one instance: sales and cost prices must be set, underlying info and discount
 * price may be null.
 */
namespace Qualara.PointOfSale.Kernel.Pricing;

public sealed record PriceInstance
{
    public required decimal SalesPrice { get; init; }
    public SalesPriceInfo? UnderlyingSalesPriceInfo { get; init; }
    public decimal? DiscountSalesPrice { get; init; }
    public required decimal CostPrice { get; init; }
}
