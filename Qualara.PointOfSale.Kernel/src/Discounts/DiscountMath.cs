/*
 * Converts discount definitions into absolute money amounts for a single EngineLine. It also
 * decides whether a quantity meets a discount's condition and picks the largest or smallest
 * discount by amount. Percent and fixed amounts are rounded with ties to even. The two bundle
 * kinds return the line amount minus the price to pay, and only when QuantityCondition is at most
 * 1. The cost-price-based kind is rejected, so callers must route it elsewhere.
 */
using Qualara.PointOfSale.Kernel.Common;
using ExhaustiveMatching;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.PointOfSale.Kernel.Discounts;

internal static class DiscountMath
{
    /// <summary>
    /// Percent applies to the line total, while Fixed is a per-unit value multiplied by quantity.
    /// Example: Fixed 1.50 on quantity 3 gives 4.50 before rounding.
    /// </summary>
    public static decimal AbsoluteAmount(this DiscountAmount amount, EngineLine line) => amount.Kind switch
    {
        DiscountAmountKind.Percent => Money.Round(Money.PercentToAmount(line.Amount, amount.Value), MidpointRounding.ToEven),
        DiscountAmountKind.Fixed => Money.Round(amount.Value * line.Quantity, MidpointRounding.ToEven),
        var o => throw ExhaustiveMatch.Failed(amount.Kind)
    };

    /// <summary>
    /// Every DiscountKind is listed; any value outside the enum fails through ExhaustiveMatch
    /// rather than returning zero.
    /// </summary>
    public static decimal AbsoluteAmount(this DiscountDefinition discount, EngineLine line)
    {
        return discount.Kind switch
        {
            DiscountKind.PercentOrFixedAmount => discount.Amount.AbsoluteAmount(line),
            DiscountKind.MultilinePercentOrPriceAmount => discount.Amount.AbsoluteAmount(line),
            DiscountKind.ProductsForFixedPrice => AbsoluteAmountForProductsForFixedPrice(discount, line),
            DiscountKind.XProductsForYProductsPrice => AbsoluteAmountForXProductsForYProductsPrice(discount, line),
            DiscountKind.PercentOrFixedAmountBasedOnCostPrice => throw new InvalidOperationException($"DiscountKind.PercentOrFixedAmountBasedOnCostPrice is not expected"),
            var o => throw ExhaustiveMatch.Failed(discount.Kind)
        };
    }

    /// <summary>
    /// Without a QuantityCondition every quantity qualifies. Amount kinds need at least the
    /// threshold, while the bundle kinds need it exactly. Example: with condition 3, quantity 4
    /// qualifies for PercentOrFixedAmount but not for ProductsForFixedPrice.
    /// </summary>
    public static bool SatisfiesQuantity(this DiscountDefinition discount, decimal quantity)
    {
        if (discount.QuantityCondition is not { } q)
        {
            return true;
        }

        return discount.Kind switch
        {
            DiscountKind.PercentOrFixedAmount => quantity >= q,
            DiscountKind.MultilinePercentOrPriceAmount => quantity >= q,
            DiscountKind.PercentOrFixedAmountBasedOnCostPrice => quantity >= q,
            DiscountKind.ProductsForFixedPrice => quantity == q,
            DiscountKind.XProductsForYProductsPrice => quantity == q,
            var o => throw ExhaustiveMatch.Failed(discount.Kind)
        };
    }

    /// <summary>
    /// Every amount is computed up front, so one candidate that throws, such as the cost-price kind
    /// or a bundle with condition above 1, aborts the whole selection. An empty list yields null.
    /// </summary>
    public static (DiscountDefinition Discount, decimal Amount)? SelectWithMaxAmount(this IReadOnlyList<DiscountDefinition> discounts, EngineLine line)
    {
        var withAmounts = discounts.Select(it => (Discount: it, Amount: it.AbsoluteAmount(line))).ToList();
        return SelectByAggregate(withAmounts, max => max.Max());
    }

    public static (DiscountDefinition Discount, decimal Amount)? SelectWithMinAmount(this IReadOnlyList<DiscountDefinition> discounts, EngineLine line)
    {
        var withAmounts = discounts.Select(it => (Discount: it, Amount: it.AbsoluteAmount(line))).ToList();
        return SelectByAggregate(withAmounts, max => max.Min());
    }

    /// <summary>
    /// Returns null when there are no limits; otherwise it returns the smallest absolute amount
    /// among them for this line.
    /// </summary>
    public static decimal? MinLimitAmount(this IReadOnlyList<DiscountAmount> limits, EngineLine line)
    {
        return limits.IsEmpty() ? null : limits.Min(it => it.AbsoluteAmount(line));
    }

    private static decimal AbsoluteAmountForXProductsForYProductsPrice(DiscountDefinition discount, EngineLine line)
    {
        CheckQuantity(discount);
        // Null PaymentQuantity or QuantityCondition count as 0. Example: line amount 30, value 10,
        // PaymentQuantity 2, QuantityCondition 1 gives 30 - 10 × 1 = 20.
        return line.Amount - discount.Amount!.Value * ((discount.PaymentQuantity ?? 0) - (discount.QuantityCondition ?? 0));
    }

    private static decimal AbsoluteAmountForProductsForFixedPrice(DiscountDefinition discount, EngineLine line)
    {
        CheckQuantity(discount);
        // The value acts as a unit price. Example: line amount 30, quantity 3, price 8 gives 30 -
        // 24 = 6 as the discount.
        return line.Amount - discount.Amount!.Value * line.Quantity;
    }

    private static void CheckQuantity(DiscountDefinition discount)
    {
        // A null QuantityCondition compares as false here and passes, as do 0 and 1.
        if (discount.QuantityCondition > 1)
        {
            throw new InvalidOperationException($"Absolute amount cannot be calculated for a single line when {nameof(discount.Kind)} = {discount.Kind} && {nameof(discount.QuantityCondition)} > 1");
        }
    }

#pragma warning disable IDE0045 // Suggend conversion to conditional expression
    /// <summary>
    /// Ties on the aggregated amount resolve to the earliest entry in input order, because First
    /// scans from the start.
    /// </summary>
    [SuppressMessage("Style", "IDE0045:Convert to conditional expression", Justification = "<Pending>")]
    private static (DiscountDefinition Discount, decimal Amount)? SelectByAggregate(IReadOnlyList<(DiscountDefinition Discount, decimal Amount)> withAmounts, Func<IEnumerable<decimal>, decimal> aggregate)
    {
        if (withAmounts.IsEmpty())
        {
            return null;
        }
        var amount = aggregate(withAmounts.Select(it => it.Amount));
        return withAmounts.First(it => it.Amount == amount);
    }
#pragma warning restore IDE0045 // Suggend conversion to conditional expression


    /// <summary>
    /// Shared emptiness helper for the read-only collections used above.
    /// </summary>
    private static bool IsEmpty<T>(this IReadOnlyCollection<T> collection) => collection.Count == 0;
}
