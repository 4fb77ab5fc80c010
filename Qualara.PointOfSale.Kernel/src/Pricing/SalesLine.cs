/*
 * Models one sales line as an immutable record of quantity, gross unit price, absolute discount
 * and VAT percentage, deriving amounts on each read. A negative quantity marks a return: Sign
 * makes base amount, total and VAT negative while Discount itself stays positive. The With methods
 * return adjusted copies, and they return the line unchanged when the input is refused.
 */
using System;
using Qualara.PointOfSale.Kernel.Common;

namespace Qualara.PointOfSale.Kernel.Pricing;

public sealed record SalesLine(decimal Quantity, decimal Price, decimal Discount, decimal VatRate)
{
    private decimal Sign => Quantity < 0 ? -1 : 1;

    public decimal PriceExVat => Round6(Price / (1 + VatRate / 100));
    public decimal BaseAmount => Sign * Money.Round(Price * Math.Abs(Quantity), MidpointRounding.ToEven);
    public decimal BaseAmountExVat => ExVat(BaseAmount);

    /// <summary>
    /// For example, quantity -2, price 10 and discount 3 give base -20 and total -20 + 3 = -17.
    /// </summary>
    public decimal Total => Money.Round(BaseAmount - Sign * Discount, MidpointRounding.ToEven);
    /// <summary>
    /// VAT is extracted from the gross total, for example 125 at 25 percent gives 25.
    /// </summary>
    public decimal Vat => Money.Round(Total / (100 + VatRate) * VatRate, MidpointRounding.ToEven);
    public decimal TotalExVat => Total - Vat;

    public decimal DiscountExVat => ExVat(Discount);
    public decimal DiscountPercent => BaseAmount == 0
        ? 0
        : Money.Round(Discount * Sign / BaseAmount * 100, MidpointRounding.ToEven);

    /// <summary>
    /// Every price-setting path ends here, so each of them clears the discount.
    /// </summary>
    public SalesLine WithPrice(decimal price) => this with { Price = Round6(price), Discount = 0 };
    public SalesLine WithPriceExVat(decimal priceExVat) => WithPrice(priceExVat * (1 + VatRate / 100));

    public SalesLine WithBaseAmount(decimal amount) => Quantity == 0
        ? this
        : WithPrice(Round6(amount / Quantity));

    public SalesLine WithBaseAmountExVat(decimal amountExVat) => Quantity == 0
        ? this
        : WithPriceExVat(Round6(amountExVat / Quantity));

    public SalesLine WithDiscountPercent(decimal percent) => WithDiscount(
        Round6(Round6(Price * Math.Abs(Quantity)) * Money.Round(percent, MidpointRounding.ToEven) / 100));

    /// <summary>
    /// Zero quantity or price, negative discounts and discounts above the absolute base amount are
    /// refused by returning this.
    /// </summary>
    public SalesLine WithDiscount(decimal discount) => Quantity == 0 || Price == 0 || discount < 0 || discount > Math.Abs(BaseAmount)
        ? this
        : this with { Discount = Round6(discount) };

    public SalesLine WithDiscountExVat(decimal discountExVat) => WithDiscount(Round6(discountExVat * (1 + VatRate / 100)));
    /// <summary>
    /// Discount is solved from the target total. For example, quantity 2, price 10 and total 18
    /// give discount 2; for quantity -2 and total -18 it is also 2.
    /// </summary>
    public SalesLine WithTotal(decimal total) => WithDiscount(Money.Round(Round6(Price * Math.Abs(Quantity)) - Sign * total, MidpointRounding.ToEven));
    /// <summary>
    /// Totals whose sign opposes the quantity are refused.
    /// </summary>
    public SalesLine WithTotalExVat(decimal totalExVat) => Sign * totalExVat < 0
        ? this
        : WithTotal(Money.Round(totalExVat * (1 + VatRate / 100), MidpointRounding.ToEven));

    public SalesLine WithQuantity(decimal quantity)
    {
        // Discount is carried per unit, for example 6 over 3 units is 2 each, so 2 units keep 4.
        var unitDiscount = Quantity == 0 ? 0 : Money.Round(Discount / Math.Abs(Quantity), MidpointRounding.ToEven);
        return this with { Quantity = quantity, Discount = Money.Round(Math.Abs(quantity) * unitDiscount, MidpointRounding.ToEven) };
    }

    private decimal ExVat(decimal amount) => Money.Round(amount / (100 + VatRate) * 100, MidpointRounding.ToEven);
    private static decimal Round6(decimal value) => decimal.Round(value, 6, MidpointRounding.ToEven);
}
