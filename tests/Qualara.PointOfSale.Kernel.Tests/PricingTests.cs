/*
 * Checks how the kernel resolves a line's price, how a product price value becomes sales price
 * info, that a hand-typed line amount is kept, and how money is rounded. Each test starts from a
 * plain request for a product at 150 with standard rounding. It changes only the fields under test
 * with a record `with` expression, then reads the resolved price or its flags.
 */
using Qualara.PointOfSale.Kernel;
using Qualara.PointOfSale.Kernel.Pricing;

namespace Qualara.PointOfSale.Kernel.Tests;

public class PricingTests
{
    private static readonly PriceResolver Resolver = new();

    /// <summary>
    /// With an interval quantity the ordinal price is set 20 above the sales price, so a test can
    /// tell which price was picked; without one both prices are equal and no interval is selected.
    /// </summary>
    private static SalesPriceInfo Info(decimal price, decimal? intervalQuantity = null) => new()
    {
        IsSuccess = true, SalesPrice = price, OrdinalSalesPrice = intervalQuantity is null ? price : price + 20,
        IsIntervalPriceSelected = intervalQuantity is not null, SalesPriceQuantity = intervalQuantity,
    };

    private static PriceRequest Request(decimal productPrice = 150m) => new()
    {
        ProductPriceInfo = Info(productPrice), ProductSalesPrice = productPrice, RoundingMode = MoneyRoundingMode.Standard,
    };

    [Fact]
    public void Customer_with_cost_prices_pays_cost_plus_vat()
    {
        // A cost of 80 plus 25 % VAT gives 80 × 1.25 = 100.
        var result = Resolver.Resolve(Request() with
        {
            ProductCostPrice = 80m, VatRate = 25m, Customer = new PriceCustomer { UseCostPrices = true },
        });

        Assert.Equal(100m, result.Price);
    }

    [Fact]
    public void Sources_are_tried_in_order()
    {
        var customer = new PriceCustomer { UseCostPrices = true };
        // The customer's cost price outranks a barcode price; a custom price outranks the customer.
        Assert.Equal(100m, Resolver.Resolve(Request() with { ProductCostPrice = 80m, VatRate = 25m, Customer = customer, BarcodePrice = 90m }).Price);
        Assert.Equal(70m, Resolver.Resolve(Request() with { ProductCostPrice = 80m, VatRate = 25m, Customer = customer, CustomPrice = 70m }).Price);
        // A variant's price wins over the customer's price type; without a variant the price type wins.
        var priceType = new PriceCustomer { UseCostPrices = false, PriceTypeAmount = 120m };
        // The product's own 150 loses to both: the variant's 130 wins while a variant is given,
        // and the price type's 120 wins without one.
        var variant = Resolver.Resolve(Request() with { VariantPriceInfo = Info(130m), Customer = priceType });
        Assert.Equal((130m, true), (variant.Price, variant.IsBasedOnVariantPrice));
        Assert.Equal(120m, Resolver.Resolve(Request() with { Customer = priceType }).Price);
    }

    [Fact]
    public void Interval_price_switches_to_ordinary_price_beyond_its_quantity()
    {
        // The interval price is 100 for a quantity of 5, and the helper makes the ordinary price
        // 120.
        var request = Request() with { ProductPriceInfo = Info(100m, intervalQuantity: 5m) };

        // The quantities 3 and 2 keep the interval price; 3 and 3 need the ordinary one.
        Assert.False(Resolver.NeedsOrdinalPrice(request, 3m, 2m));
        Assert.True(Resolver.NeedsOrdinalPrice(request, 3m, 3m));
        // Forcing the ordinal price gives 120 and clears the interval flag.
        var forced = Resolver.Resolve(request with { ForceOrdinalPrice = true });
        Assert.Equal((120m, false), (forced.Price, forced.IsIntervalSalesPriceUsed));
    }

    [Fact]
    public void Item_sold_without_vat_by_default_drops_the_original_vat()
    {
        // 125 with its original 25 % VAT taken out is 125 / 1.25 = 100.
        var result = Resolver.Resolve(Request(125m) with { IsSoldWithoutVatByDefault = true, OriginalVatRate = 25m });

        Assert.Equal(100m, result.Price);
    }

    [Fact]
    public void Price_applied_as_discount_charges_the_ordinary_price_and_suggests_the_lower_one()
    {
        // Applied as a discount, the ordinary 100 becomes the sales price and the 80 becomes the
        // recommended price with discounts; a value without a sales price gives unsuccessful info.
        var info = SalesPriceInfoFactory.FromProductPriceValue(new ProductPriceValue
        {
            HasSalesPrice = true, SalesPriceAmount = 80m, OrdinalSalesPriceAmount = 100m, SalesPriceTypeId = 1, OrdinalSalesPriceTypeId = 2,
            ApplyAsDiscount = true, SuggestedNetPriceBehaviorKind = SuggestedNetPriceBehaviorKind.UsedAsAutomaticDiscountsBase,
        });
        Assert.Equal((100m, 80m), (info.SalesPrice, info.RecommendedSalesPriceWithDiscounts));
        Assert.False(SalesPriceInfoFactory.FromProductPriceValue(new ProductPriceValue { HasSalesPrice = false }).IsSuccess);

        // Even with an interval price selected for 2 units, the 80 is offered as the suggested net
        // price, with the behaviour kind it was created with.
        var result = Resolver.Resolve(Request() with { ProductPriceInfo = info with { IsIntervalPriceSelected = true, SalesPriceQuantity = 2m } });
        Assert.Equal(new SuggestedNetPrice(80m, SuggestedNetPriceBehaviorKind.UsedAsAutomaticDiscountsBase), result.SuggestedNetPrice);
    }

    [Fact]
    public void A_line_amount_typed_by_hand_is_kept_also_on_a_return()
    {
        // 10 over 3 units is not a whole number of cents a unit.
        Assert.Equal(10m, new SalesLine(3m, 4m, 0m, 25m).WithBaseAmount(10m).BaseAmount);
        // A return line's totals are negative.
        Assert.Equal(-80m, new SalesLine(-1m, 125m, 0m, 25m).WithTotalExVat(-80m).TotalExVat);
    }

    /// <summary>
    /// 2.345 lies exactly halfway between two cents, so the mode decides: standard gives 2.35 and
    /// to-even gives 2.34, the even cent; 2.346 is past halfway and gives 2.35 in either mode.
    /// </summary>
    [Theory]
    [InlineData(2.345, MoneyRoundingMode.Standard, 2.35)]
    [InlineData(2.345, MoneyRoundingMode.ToEven, 2.34)]
    [InlineData(2.346, MoneyRoundingMode.ToEven, 2.35)]
    public void Money_rounding_uses_the_mode_only_on_a_half_cent(decimal value, MoneyRoundingMode mode, decimal expected) =>
        Assert.Equal(expected, MoneyRounding.Round(value, mode));
}
