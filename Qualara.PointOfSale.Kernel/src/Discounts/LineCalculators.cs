/*
 * Works out discounted amounts for sale lines. LineCalculator picks discounts for a single line,
 * either by a markup over cost price or by weighing summed aggregation discounts against the best
 * exclusive one. MultiLineDiscountCalculator applies quantity-based discounts across lines with
 * whole quantities, writing per-line amounts into MultiLineItem wrappers. Every path ends in
 * CreateResult, which rounds the amount and returns the line unchanged, with a reason kind, when
 * the result is unusable.
 */
using Qualara.PointOfSale.Kernel.Common;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.Kernel.Discounts;

/// <summary>
/// CalculatedAmount is the line amount after discount; AppliedDiscounts is empty when the line was
/// left unchanged.
/// </summary>
internal sealed record LineCalculation(
    decimal CalculatedAmount,
    DiscountLineResultKind Kind,
    IReadOnlyList<DiscountDefinition> AppliedDiscounts)
{
    public static LineCalculation Unchanged(EngineLine line,
        DiscountLineResultKind kind) =>
        new(line.Amount, kind, []);
}

internal static class LineCalculator
{
    public static LineCalculation? CalculateCostPriceBased( 
        EngineLine line,
        DiscountSelectionStrategy strategy,
        IReadOnlyList<DiscountDefinition> discounts,
        DiscountSettings settings,
        DiscountCustomer customer)
    {
        var availableDiscounts = line.WhereApplicable(line.GetAvailableDiscounts(discounts, customer, true));

        if (availableDiscounts.Count == 0)
            return LineCalculation.Unchanged(line, DiscountLineResultKind.NoDiscountsFound);

        var costPrice = line.Source.Facts.CostPrice;
        if (costPrice == 0)
            return null;
        
        var available = availableDiscounts.Select(it =>
        {
            var otherPrice = it.Amount.Kind switch
            {
                DiscountAmountKind.Percent => costPrice + Money.PercentToAmount(costPrice, it.Amount.Value),
                DiscountAmountKind.Fixed => costPrice + it.Amount.Value,
                _ => throw ExhaustiveMatch.Failed(it.Amount.Kind)
            };

            var profit = Money.Round(line.Amount - otherPrice * line.Quantity);
            return (Discount: it, Profit: profit);
        }).ToList();

        // BestForConsumer takes the largest reduction, BestForShop the smallest, and Ordered the
        // first discount in list order.
        var (bestDiscount, bestProfit) = strategy switch
        {
            DiscountSelectionStrategy.BestForConsumer => available.OrderBy(it => it.Profit).Last(),
            DiscountSelectionStrategy.BestForShop => available.OrderBy(it => it.Profit).First(),
            DiscountSelectionStrategy.Ordered => available.First(),
            _ => throw ExhaustiveMatch.Failed(strategy)
        };

        return CreateResult(line, settings.Limits, [bestDiscount], bestProfit);
    }
    
    public static LineCalculation Calculate( 
        EngineLine line,
        DiscountSelectionStrategy strategy,
        IReadOnlyList<DiscountDefinition> discounts,
        DiscountSettings settings,
        DiscountCustomer customer)
    {
        var availableDiscounts = line.WhereApplicable(line.GetAvailableDiscounts(discounts, customer, true));

        if (availableDiscounts.Count == 0)
            return LineCalculation.Unchanged(line, DiscountLineResultKind.NoDiscountsFound);

        // Aggregation discounts stack with each other; exclusive discounts compete, and at most
        // one of them is used.
        var zeroLevelDiscounts = availableDiscounts
            .Where(it => it.CalculationKind == DiscountCalculationKind.Aggregation).ToList();

        var levelOneDiscounts = availableDiscounts
            .Where(it => it.CalculationKind == DiscountCalculationKind.Exclusive).ToList();

        if (levelOneDiscounts.Count > 0)
        {
            var s = strategy switch
            {
                DiscountSelectionStrategy.BestForConsumer => DiscountMath.SelectWithMaxAmount(levelOneDiscounts, line),
                DiscountSelectionStrategy.BestForShop => DiscountMath.SelectWithMinAmount(levelOneDiscounts, line),
                DiscountSelectionStrategy.Ordered => ( levelOneDiscounts[0], DiscountMath.AbsoluteAmount(levelOneDiscounts[0], line) ),
                _ => throw ExhaustiveMatch.Failed(strategy)
            };

            // The chosen exclusive discount replaces every aggregation discount only if its amount
            // is strictly larger than their sum, so a tie keeps the aggregation set. If the
            // selector yields null, the aggregation discounts stay.
            if (s is {} maxPair)
            {
                var totalDiscountAmount = zeroLevelDiscounts.Sum(it => DiscountMath.AbsoluteAmount(it, line));
                if (maxPair.Amount > totalDiscountAmount)
                    zeroLevelDiscounts = [maxPair.Discount];
            }
        }

        var discountAmount = zeroLevelDiscounts
            .Where(it => it.Amount.Kind == DiscountAmountKind.Fixed)
            .Sum(it => DiscountMath.AbsoluteAmount(it, line));

        // Percentages are added together and applied once to the line amount. For a line of 200
        // with 10% and a fixed 5, the discount is 20 + 5 = 25.
        var percentValue = zeroLevelDiscounts
            .Where(it => it.Amount.Kind == DiscountAmountKind.Percent)
            .Sum(it => it.Amount.Value);

        var amount = Money.PercentToAmount(line.Amount, percentValue) + discountAmount;

        return CreateResult(line, settings.Limits, zeroLevelDiscounts, amount);
    }

    /// <summary>
    /// Shared by both calculators. The discount amount is unrounded; only the resulting line amount
    /// is rounded to cents.
    /// </summary>
    public static LineCalculation CreateResult(
        EngineLine line,
        IReadOnlyList<DiscountAmount> limits,
        IReadOnlyList<DiscountDefinition> discounts,
        decimal discountAmount)
    {
        var amount = Money.Round(line.Amount - discountAmount);

        if (amount < 0)
            return LineCalculation.Unchanged(line, DiscountLineResultKind.NegativeAmount);

        // Reached when the discount amount is negative.
        if (amount > line.Amount)
            return LineCalculation.Unchanged(line, DiscountLineResultKind.AmountWithDiscountBiggerThanAmount);
        
        // A null limit means no limit applies; a discount equal to the limit already counts as
        // exceeding it.
        var hasLimitsDiscounts = DiscountMath.MinLimitAmount(limits, line) is {} minimi 
                                 && discountAmount >= minimi;

        return hasLimitsDiscounts
            ? LineCalculation.Unchanged(line, DiscountLineResultKind.LimitExceeded)
            : new LineCalculation(amount, DiscountLineResultKind.CalculatedCorrectly, discounts);
    }
}

internal static class MultiLineDiscountCalculator
{
    public static Dictionary<EngineLine, LineCalculation> Calculate(
        IReadOnlyList<EngineLine> sourceLines,
        IReadOnlyList<DiscountDefinition> sourceDiscounts,
        DiscountSettings settings,
        DiscountCustomer customer)
    {
        var calculations = new Dictionary<EngineLine, LineCalculation>();
        // Only whole quantities take part, so a line of 2.5 units is never part of a multi-line
        // discount.
        var linesWithIntegerCount = sourceLines.Where(it => it.Quantity == Math.Truncate(it.Quantity)).ToList();
        // Candidates are gathered from every line and deduplicated. The largest quantity condition
        // goes first, and Id breaks ties so the order is stable.
        var multilineDiscounts =
            sourceLines
                .SelectMany(line => sourceDiscounts.Where(discount => line.IsDiscountApplicable(discount, sourceDiscounts, customer)))
                .Distinct()
                .OrderByDescending(it => it.QuantityCondition)
                .ThenBy(it => it.Id).ToList();

        foreach (var discount in multilineDiscounts)
        {
            // Lines that already got a result from an earlier discount are skipped.
            var allLinesForDiscount = linesWithIntegerCount.Where(it => !calculations.ContainsKey(it))
                .Where(it => it.IsDiscountApplicable(discount, sourceDiscounts, customer)).ToList();
            
            var condition = discount.QuantityCondition ?? 0;
            if (condition <= 0) continue;

            // The rate is the number of complete groups: lines of 2 and 3 units with a condition
            // of 2 give 5 / 2 = 2.
            var discountRate = Convert.ToInt32(allLinesForDiscount.Sum(it => Math.Truncate(it.Quantity))) / condition;
            if (discountRate <= 0) continue;

            // Cheapest per unit first, so free units and groups are filled from the cheapest
            // lines.
            var items = allLinesForDiscount.OrderBy(it => it.AmountPerItem()).Select(it => new MultiLineItem(it)).ToList();
            if (items.Count == 0) continue;

            switch (discount.Kind)
            {
                case DiscountKind.ProductsForFixedPrice:
                    FillProductsForFixedPrice(discount, discountRate, items);
                    break;
                case DiscountKind.XProductsForYProductsPrice:
                    FillXProductsForYProducts(discount, discountRate, items);
                    break;
                case DiscountKind.MultilinePercentOrPriceAmount:
                    FillMultilinePercentOrPriceAmount(discount, items);
                    break;
                case DiscountKind.PercentOrFixedAmount:
                case DiscountKind.PercentOrFixedAmountBasedOnCostPrice:
                    throw new InvalidOperationException("Single line discounts are not supported in this context.");
                default:
                    throw ExhaustiveMatch.Failed(discount.Kind);
            }

            // Items the fill left at zero also get a result, recorded with this discount.
            foreach (var item in items.Where(it => it.DiscountAmount >= 0 && it.DiscountAmount <= it.Line.Amount))
            {
                calculations[item.Line] = LineCalculator.CreateResult(item.Line, settings.Limits, [discount], item.DiscountAmount);
            }
        }

        return calculations;
    }

    private static void FillMultilinePercentOrPriceAmount(DiscountDefinition discount, IList<MultiLineItem> items)
    {
        foreach (var it in items)
        {
            // A Fixed value is a target unit price, not a reduction: unit 12, value 9, 3 units
            // gives (12 - 9) * 3 = 9. Both cases are rounded down to the cent.
            it.DiscountAmount = Money.RoundDown(discount.Amount.Kind == DiscountAmountKind.Fixed
                ? (it.Line.AmountPerItem() - discount.Amount.Value) * it.Quantity
                : Money.PercentToAmount(it.Line.Amount, discount.Amount.Value));
        }
    }

    private static void FillXProductsForYProducts(DiscountDefinition discount, int rate, IList<MultiLineItem> items)
    {
        if (discount.QuantityCondition == null)
            throw new InvalidOperationException("discount.QuantityCondition is null");
        if (discount.PaymentQuantity == null)
            throw new InvalidOperationException("discount.PaymentQuantity is null");

        // X-for-Y gives condition minus payment free units per group: 3-for-2 with 7 units gives
        // rate 2, so 2 free units.
        var itemsCountGivenForFree = rate * (discount.QuantityCondition.Value - discount.PaymentQuantity.Value);
        if (itemsCountGivenForFree <= 0)
            throw new InvalidOperationException("itemsCountGivenForFree <= 0");
            
        // Free units go to the cheapest lines first until the free count runs out.
        foreach (var it in items)
        {
            var forFreeCount = Math.Min(it.Quantity, itemsCountGivenForFree);
            it.DiscountAmount = Money.RoundDown(it.Line.AmountPerItem() * forFreeCount);
            itemsCountGivenForFree -= forFreeCount;
            if (itemsCountGivenForFree <= 0)
                break;
        }
    }

    /// <summary>
    /// Packs units into groups of the quantity condition, taking the cheapest lines first, and
    /// prices each full group at the fixed amount. Packing stops after rate groups, so a trailing
    /// partial group never gets a discount. One line can span two groups.
    /// </summary>
    private static void FillProductsForFixedPrice(DiscountDefinition discount, int rate, IList<MultiLineItem> items)
    {
        var discountedPrice = discount.Amount.Value;
        var quantityCondition = discount.QuantityCondition ?? 0;
        var itemsInCalculationsCount = rate * quantityCondition;
        var group = new List<(MultiLineItem Item, int Count)>();
        var availableSpace = quantityCondition;

        foreach (var item in items)
        {
            var leftToApply = item.Quantity;
            while (leftToApply > 0)
            {
                var addToGroup = Math.Min(leftToApply, availableSpace);
                leftToApply -= addToGroup;
                availableSpace -= addToGroup;
                itemsInCalculationsCount -= addToGroup;
                group.Add((item, addToGroup));

                if (availableSpace == 0)
                {
                    SpreadGroupDiscount(group, discountedPrice);
                    availableSpace = quantityCondition;
                    group.Clear();
                }

                if (itemsInCalculationsCount == 0)
                    break;
            }

            if (itemsInCalculationsCount == 0)
                break;
        }
    }

    /// <summary>
    /// Splits the excess over the fixed price in proportion to each entry's value. Entries of 6 and
    /// 9 against a price of 10 share a discount of 5: the first gets 6/15 * 5 = 2.00, and the last
    /// gets the remainder, 3.00, so rounding never changes the total. A group already at or below
    /// the price gets nothing.
    /// </summary>
    private static void SpreadGroupDiscount(List<(MultiLineItem Item, int Count)> group, decimal expectedDiscountedAmount)
    {
        var totalAmount = group.Sum(it => it.Item.Line.AmountPerItem() * it.Count);

        if (totalAmount <= expectedDiscountedAmount)
            return;

        var amountToDiscount = totalAmount - expectedDiscountedAmount;
        decimal amountLeftToDiscount = 0;
        for (var i = 0; i < group.Count; i++)
        {
            var it = group[i];
            if (i == group.Count - 1)
            {
                it.Item.DiscountAmount += Money.Round(amountToDiscount - amountLeftToDiscount);
            }
            else
            {
                var amount = Money.Round(it.Item.Line.AmountPerItem() * it.Count / totalAmount * amountToDiscount);
                // The item may appear in consecutive groups, so its amounts accumulate.
                it.Item.DiscountAmount += amount;
                amountLeftToDiscount += amount;
            }
        }
    }

    private sealed class MultiLineItem(EngineLine line)
    {
        public EngineLine Line { get; } = line;
        /// <summary>
        /// The cast loses nothing here, because only lines with whole quantities are wrapped.
        /// </summary>
        public int Quantity { get; } = (int) line.Quantity;
        public decimal DiscountAmount { get; set; }
    }
}
