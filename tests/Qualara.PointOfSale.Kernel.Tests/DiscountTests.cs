/*
 * Checks DiscountEngine.Calculate on small baskets. The cases cover ordinary percent and fixed
 * discounts, 3-for-2 and fixed-price bundles, cost-price discounts, manual and excluded discounts,
 * exclusive against summed discounts, the selection strategies, limits, negative results, dates
 * and customer groups. Discount builds a definition that aggregates with others and matches one
 * product and no other filter. Line builds a basket line with its cost price in its facts.
 * Calculate runs one basket at the current time, with optional limits and a strategy that defaults
 * to BestForConsumer; results are read per line, in basket order.
 */
using Qualara.PointOfSale.Kernel.Discounts;

namespace Qualara.PointOfSale.Kernel.Tests;

public class DiscountTests
{
    private static readonly DiscountEngine Engine = new();

    /// <summary>
    /// Order equals id, so a lower id is tried first wherever order decides, as with the Ordered
    /// strategy.
    /// </summary>
    private static DiscountDefinition Discount(int id, DiscountKind kind, DiscountAmountKind amountKind, decimal value, int productId = 1) => new()
    {
        Id = id, SystemName = $"d{id}", DisplayName = $"D{id}", Order = id, Kind = kind,
        CalculationKind = DiscountCalculationKind.Aggregation, Amount = new DiscountAmount(amountKind, value),
        Products = [new DiscountProductRef(productId, null)], ExcludedProducts = [], ProductCategoryIds = [], ExcludedProductCategoryIds = [],
        SearchTagIds = [], CommunicationWorkflowTypeIds = [], SupplierActorIds = [], CustomerActorIds = [], DebtorCategorySystemNames = [],
    };

    /// <summary>
    /// Amount is the line's total, not a unit price, while costPrice is per unit; the cost-price
    /// case below reads 11 for two units.
    /// </summary>
    private static DiscountBasketLine Line(int productId, decimal quantity, decimal amount, decimal costPrice = 0m) => new()
    {
        ProductId = productId, Quantity = quantity, Amount = amount, ExcludedAutomaticDiscountIds = [], IncludedManualDiscountIds = [],
        Facts = new DiscountProductFacts { ProductCategoryId = 1, SearchTagIds = [], SupplierActorIds = [], CostPrice = costPrice },
    };

    private static IReadOnlyList<DiscountLineResult> Calculate(IReadOnlyList<DiscountBasketLine> lines, IReadOnlyList<DiscountDefinition> discounts,
        IReadOnlyList<DiscountAmount>? limits = null, DiscountSelectionStrategy strategy = DiscountSelectionStrategy.BestForConsumer) =>
        Engine.Calculate(new DiscountBasket { CalculationDate = DateTimeOffset.UtcNow, Lines = lines },
            new DiscountSettings { Discounts = discounts, Limits = limits ?? [], SelectionStrategy = strategy });

    [Fact]
    public void Ordinary_percent_discount_applies_to_a_line()
    {
        // 10 % off the line's total of 50 gives 45.
        var result = Assert.Single(Calculate([Line(1, 2, 50m)], [Discount(7, DiscountKind.PercentOrFixedAmount, DiscountAmountKind.Percent, 10m)]));

        Assert.Equal((45m, DiscountLineResultKind.CalculatedCorrectly), (result.CalculatedAmount, result.Kind));
        Assert.Equal([7], result.AppliedDiscountIds);
    }

    [Fact]
    public void Ordinary_discounts_apply_beside_bundle_and_cost_price_discounts_that_do_not_fit()
    {
        // Product 1 has one unit, short of the 3 the bundle needs, so only the fixed 1 applies: 10
        // − 1 = 9.
        var results = Calculate([Line(1, 1, 10m), Line(2, 2, 20m, costPrice: 5m)],
        [
            Discount(1, DiscountKind.XProductsForYProductsPrice, DiscountAmountKind.Fixed, 0m, productId: 1) with { QuantityCondition = 3, PaymentQuantity = 2 },
            Discount(2, DiscountKind.PercentOrFixedAmountBasedOnCostPrice, DiscountAmountKind.Percent, 10m, productId: 2),
            Discount(3, DiscountKind.PercentOrFixedAmount, DiscountAmountKind.Fixed, 1m, productId: 1),
        ]);

        Assert.Equal((9m, DiscountLineResultKind.CalculatedCorrectly), (results[0].CalculatedAmount, results[0].Kind));
        // Cost 5 + 10 % = 5.50 a unit.
        Assert.Equal(11m, results[1].CalculatedAmount);
    }

    [Fact]
    public void Three_for_two_spans_lines_and_frees_the_cheapest_unit()
    {
        // Three units of product 1 over two lines: 10 each on the first line and 8 on the second.
        // The free unit is the 8, so the lines read 20 and 0.
        var results = Calculate([Line(1, 2, 20m), Line(1, 1, 8m)],
            [Discount(1, DiscountKind.XProductsForYProductsPrice, DiscountAmountKind.Fixed, 0m) with { QuantityCondition = 3, PaymentQuantity = 2 }]);

        Assert.Equal([20m, 0m], results.Select(it => it.CalculatedAmount));
    }

    [Fact]
    public void Bundle_at_fixed_price_spreads_its_discount()
    {
        // Two units at 6 and 4 go for 5 together. The 5 off is split by share, so the lines read 6
        // − 3 = 3 and 4 − 2 = 2.
        var results = Calculate([Line(1, 1, 6m), Line(1, 1, 4m)],
            [Discount(1, DiscountKind.ProductsForFixedPrice, DiscountAmountKind.Fixed, 5m) with { QuantityCondition = 2 }]);

        Assert.Equal([3m, 2m], results.Select(it => it.CalculatedAmount));
    }

    [Fact]
    public void Manual_discount_applies_only_when_chosen_and_excluded_automatic_ones_never()
    {
        var manual = Discount(1, DiscountKind.PercentOrFixedAmount, DiscountAmountKind.Percent, 50m) with { IsManual = true };
        var automatic = Discount(2, DiscountKind.PercentOrFixedAmount, DiscountAmountKind.Percent, 10m);

        // Not chosen, the manual 50 % is left out, so only the automatic 10 % applies and the line
        // reads 90.
        Assert.Equal(90m, Calculate([Line(1, 1, 100m)], [manual, automatic])[0].CalculatedAmount);
        // Chosen, both percentages add up to 60 off 100.
        Assert.Equal(40m, Calculate([Line(1, 1, 100m) with { IncludedManualDiscountIds = [1] }], [manual, automatic])[0].CalculatedAmount);
        // With the automatic discount excluded and the manual one not chosen, nothing is left.
        Assert.Equal(DiscountLineResultKind.NoDiscountsFound,
            Calculate([Line(1, 1, 100m) with { ExcludedAutomaticDiscountIds = [2] }], [manual, automatic])[0].Kind);
    }

    [Fact]
    public void Exclusive_discount_replaces_the_summed_ones_only_when_larger()
    {
        DiscountDefinition[] summed =
        [
            Discount(1, DiscountKind.PercentOrFixedAmount, DiscountAmountKind.Percent, 10m),
            Discount(2, DiscountKind.PercentOrFixedAmount, DiscountAmountKind.Fixed, 5m),
        ];
        var exclusive = (decimal value) => Discount(3, DiscountKind.PercentOrFixedAmount, DiscountAmountKind.Percent, value) with
        {
            CalculationKind = DiscountCalculationKind.Exclusive,
        };

        // The summed discounts take 10 + 5 = 15 off. An exclusive 12 is smaller, so 85 stays.
        Assert.Equal(85m, Calculate([Line(1, 1, 100m)], [.. summed, exclusive(12m)])[0].CalculatedAmount);
        // An exclusive 20 beats the 15 and replaces it, giving 80.
        Assert.Equal(80m, Calculate([Line(1, 1, 100m)], [.. summed, exclusive(20m)])[0].CalculatedAmount);
    }

    [Fact]
    public void Strategy_picks_among_cost_price_discounts()
    {
        DiscountDefinition[] discounts =
        [
            Discount(1, DiscountKind.PercentOrFixedAmountBasedOnCostPrice, DiscountAmountKind.Percent, 50m),
            Discount(2, DiscountKind.PercentOrFixedAmountBasedOnCostPrice, DiscountAmountKind.Percent, 10m),
        ];
        // With a cost of 50, discount 1 sells at 50 + 25 = 75 and discount 2 at 50 + 5 = 55.
        var line = Line(1, 1, 100m, costPrice: 50m);

        // BestForConsumer takes the lower price, 55.
        Assert.Equal(55m, Calculate([line], discounts, strategy: DiscountSelectionStrategy.BestForConsumer)[0].CalculatedAmount);
        // BestForShop takes the higher price, 75.
        Assert.Equal(75m, Calculate([line], discounts, strategy: DiscountSelectionStrategy.BestForShop)[0].CalculatedAmount);
        // Ordered takes discount 1, first by Order, which also gives 75.
        Assert.Equal(75m, Calculate([line], discounts, strategy: DiscountSelectionStrategy.Ordered)[0].CalculatedAmount);
    }

    [Fact]
    public void Discount_reaching_the_limit_or_past_the_amount_leaves_the_line_unchanged()
    {
        var tenPercent = Discount(1, DiscountKind.PercentOrFixedAmount, DiscountAmountKind.Percent, 10m);
        // A limit of 10 off, and the 10 % discount on 100 takes exactly 10.
        var limited = Assert.Single(Calculate([Line(1, 1, 100m)], [tenPercent], limits: [new DiscountAmount(DiscountAmountKind.Fixed, 10m)]));
        // Reaching the limit keeps 100 and marks LimitExceeded.
        Assert.Equal((100m, DiscountLineResultKind.LimitExceeded), (limited.CalculatedAmount, limited.Kind));
        // The discount is still listed as available.
        Assert.Equal([1], limited.AvailableDiscountIds);

        // A fixed 15 off 10 would give −5.
        var tooMuch = Calculate([Line(1, 1, 10m)], [Discount(1, DiscountKind.PercentOrFixedAmount, DiscountAmountKind.Fixed, 15m)])[0];
        // The line keeps its 10 and reads NegativeAmount.
        Assert.Equal((10m, DiscountLineResultKind.NegativeAmount), (tooMuch.CalculatedAmount, tooMuch.Kind));
    }

    [Fact]
    public void Discount_outside_its_dates_or_for_another_customer_is_not_offered()
    {
        // A ToDate of yesterday puts discount 1 out of date.
        var past = Discount(1, DiscountKind.PercentOrFixedAmount, DiscountAmountKind.Percent, 10m) with { ToDate = DateTimeOffset.UtcNow.AddDays(-1) };
        // Discount 2 is only for actor group 9.
        var members = Discount(2, DiscountKind.PercentOrFixedAmount, DiscountAmountKind.Percent, 10m) with { ActorGroupId = 9 };

        // Without a customer, neither discount is offered.
        Assert.Equal(DiscountLineResultKind.NoDiscountsFound, Calculate([Line(1, 1, 100m)], [past, members])[0].Kind);
        // A customer in group 9 gets discount 2, while discount 1 stays out of date.
        var member = Engine.Calculate(new DiscountBasket
            {
                CalculationDate = DateTimeOffset.UtcNow, Lines = [Line(1, 1, 100m)],
                Customer = new DiscountCustomer { ActorGroupIds = [9] },
            },
            new DiscountSettings { Discounts = [past, members], Limits = [] });
        // 10 % off 100 gives 90.
        Assert.Equal(90m, member[0].CalculatedAmount);
    }
}
