/*
 * Derives margin figures from a cost price, a VAT-inclusive sales price and a VAT rate in percent.
 * It also builds new margins by setting the sales price from a gross price, a net price or a
 * target margin.
 */
using System;
using Qualara.PointOfSale.Kernel.Common;

namespace Qualara.PointOfSale.Kernel.Pricing;

public sealed record Margin(decimal CostPrice, decimal SalesPrice, decimal VatRate)
{
    public decimal SalesPriceExVat => Money.Round(
        SalesPrice / (decimal.One + VatRate / 100m),
        MidpointRounding.ToEven);

    /// <summary>
    /// Margin as a percentage of the net price. When the net price is zero, it is -100 if the cost
    /// is positive and 100 otherwise.
    /// </summary>
    public decimal Dg =>
        SalesPriceExVat != 0m ? Money.Round(100m * (SalesPriceExVat - CostPrice) / SalesPriceExVat, MidpointRounding.ToEven) :
        CostPrice > 0m ? -100 : 100;

    public decimal? Markup => CostPrice != 0m ?
        Money.Round(100m * (SalesPriceExVat - CostPrice) / CostPrice, MidpointRounding.ToEven) : null;

    public Margin WithSalesPrice(decimal salesPrice) => this with { SalesPrice = Money.Round(salesPrice, MidpointRounding.ToEven) };

    public Margin WithSalesPriceExVat(decimal salesPriceExVat) => WithSalesPrice(salesPriceExVat * (decimal.One + VatRate / 100m));

    public Margin WithDg(decimal dg)
    {
        if (dg > 100)
        {
            return this;
        }
        // A value above 100 leaves the margin unchanged. Otherwise the value is capped at 99.99,
        // so the divisor never reaches zero. For example, cost 50 and dg 50 give a net price of
        // 100.
        var limited = Math.Min(dg, 99.99m) / 100m;
        return WithSalesPriceExVat(CostPrice / (decimal.One - limited));
    }
}
