/*
 * Produces one discount result per basket line in three passes that share one dictionary keyed by
 * EngineLine. Multi-line discounts are settled first, then cost-price-based discounts on lines
 * still open, then ordinary discounts on lines still open or whose result is NoDiscountsFound.
 * Each pass only fills lines the earlier passes left, so the order of passes decides which
 * discount wins. Results come back in basket line order with applied ids and the ids available to
 * the line.
 */
using Qualara.PointOfSale.Kernel.Common;
using ExhaustiveMatching;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.PointOfSale.Kernel.Discounts;

public sealed class DiscountEngine: IDiscountEngine
{
    #region IDiscountEngine

    /// <summary>
    /// Lines flagged SkipIndividualLineCalculation can still receive a result from the multi-line
    /// pass; they are only excluded from passes two and three.
    /// </summary>
    public IReadOnlyList<DiscountLineResult> Calculate(DiscountBasket basket, DiscountSettings settings)
    {
        // This selection is basket-wide; matching against a single line happens later in the
        // calculators and in GetAvailableDiscounts.
        var discounts = DiscountCandidates.Select(basket, settings.Discounts);
        // These EngineLine instances serve as dictionary keys in every pass and in the final
        // projection, so they must be created once and reused.
        var lines = basket.Lines.Select(it => new EngineLine(it)).ToList();
        var customer = basket.Customer;

        // 1) One discount can be applied to multiple lines.
        var crossLineCandidates = discounts
            .Where(it => it.Kind is DiscountKind.ProductsForFixedPrice or DiscountKind.XProductsForYProductsPrice or DiscountKind.MultilinePercentOrPriceAmount && it.QuantityCondition > 0)
            .ToList();
        // Cost-price-based discounts are kept apart because DiscountMath.AbsoluteAmount throws for
        // that kind; they only reach CalculateCostPriceBased.
        var fixedAmountDiscounts = discounts.Where(it => it.Kind is DiscountKind.PercentOrFixedAmountBasedOnCostPrice).ToList();
        // Only the three multi-line kinds with a QuantityCondition above zero get here; a null
        // condition fails that test. The returned dictionary is written to by the later passes.
        var calculations = MultiLineDiscountCalculator.Calculate(lines, crossLineCandidates, settings, customer);

        // 2) Some lines were not included to the multi-line discounts.
        lines
            .Where(it => !it.Source.SkipIndividualLineCalculation)
            .Where(it => !calculations.ContainsKey(it))
            .ToList()
            .ForEach(l =>
            {
                // A null result means no cost-price discount applied, which leaves the line open
                // for pass three.
                var calc = LineCalculator.CalculateCostPriceBased(l, settings.SelectionStrategy, fixedAmountDiscounts, settings, customer);
                if (calc is not null)
                {
                    calculations[l] = calc;
                }
            })
            ;


        // 3) Apply discounts to each line individually.
        var normalDiscounts = discounts.Except(crossLineCandidates).Except(fixedAmountDiscounts).ToList();
        // Lines whose earlier result is NoDiscountsFound get a second chance with the ordinary discounts,
        // overwriting it.
        lines
            .Where(it => !it.Source.SkipIndividualLineCalculation)
            .Where(it => !calculations.TryGetValue(it, out var c) || c.Kind == DiscountLineResultKind.NoDiscountsFound)
            .ToList()
            .ForEach(it =>
            {
                // normalDiscounts excludes both earlier groups. Multi-line kinds whose
                // QuantityCondition is null or zero therefore stay here and are treated per line.
                calculations[it] = LineCalculator.Calculate(it, settings.SelectionStrategy, normalDiscounts, settings, customer);
            });

        // Every basket line yields a result, even when no pass produced a calculation for it.
        return lines.Select(line => {
            // Lines skipped from individual calculation and not covered by a multi-line result
            // keep their amount as Skipped.
            var calc = calculations.GetValueOrDefault(line) ?? LineCalculation.Unchanged(line, DiscountLineResultKind.Skipped);
            // AvailableDiscountIds is built from the full candidate list with the quantity check
            // on. It does not depend on which pass set the result, and it skips the
            // manual/automatic filter of WhereApplicable.
            return new DiscountLineResult
            {
                Line = line.Source,
                CalculatedAmount = calc.CalculatedAmount,
                Kind = calc.Kind,
                AppliedDiscountIds = calc.AppliedDiscounts.Select(it => it.Id).ToList(),
                AvailableDiscountIds = line.GetAvailableDiscounts(discounts, customer, true).Select(it => it.Id).ToList()
            };
        }).ToList();
    }

    #endregion
}
