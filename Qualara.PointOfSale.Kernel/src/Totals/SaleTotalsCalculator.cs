/*
 * Computes a sale's totals from its item lines, return lines, payments and global discount.
 * Calculate sums the items and the returns and takes the global discount from the items alone. It
 * spreads that discount across the item lines and splits each line into VAT and net amounts. It
 * then works out a cash rounding payment that is added to the amount paid. Missing amount counts
 * every payment. Cash back counts only payments not in progress, and it is held at zero or below
 * until the sale is completing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.PointOfSale.Kernel.Common;

namespace Qualara.PointOfSale.Kernel.Totals;

public sealed class SaleTotalsCalculator : ISaleTotalsCalculator
{
    public SaleTotals Calculate(SaleTotalsInput input)
    {
        var itemsTotal = input.Items.Sum(it => it.Amount);
        var returnTotal = input.ReturnItems.Sum(it => it.Amount);
        var total = itemsTotal - returnTotal;
        // The discount is based on the items before returns are subtracted, but it is taken off
        // the net total.
        var globalDiscountAmount = GlobalDiscountAmount(itemsTotal, input.GlobalDiscount);
        var totalWithDiscount = total - globalDiscountAmount;
        var globalDiscountParts = GlobalDiscountParts(input.Items, globalDiscountAmount);
        // Discount parts line up with input.Items by index, and return lines get no share.
        var items = input.Items.Select((it, i) => LineTotals(it, globalDiscountParts[i])).ToList();
        var returnItems = input.ReturnItems.Select(it => LineTotals(it, 0m)).ToList();
        var roundingPayment = RoundingPayment(input, totalWithDiscount);
        var finalWithoutRounding = totalWithDiscount + input.ChargesIncludedInBalance;
        // paidWithoutRounding skips in-progress payments and feeds CashBack, while paid includes
        // them and feeds MissingAmount.
        var paidWithoutRounding = input.Payments.Where(it => !it.IsInProgress).Sum(it => it.Amount) + roundingPayment;
        var paid = input.Payments.Sum(it => it.Amount) + roundingPayment;

        return new SaleTotals
        {
            Total = total,
            GlobalDiscountAmount = globalDiscountAmount,
            TotalWithDiscount = totalWithDiscount,
            TotalWithoutVat = items.Sum(it => it.AmountWithoutVat) - returnItems.Sum(it => it.AmountWithoutVat),
            Items = items,
            ReturnItems = returnItems,
            RoundingPayment = roundingPayment,
            MissingAmount = finalWithoutRounding - paid,
            CashBack = input.IsCompleting ? finalWithoutRounding - paidWithoutRounding : Math.Min(0m, finalWithoutRounding - paidWithoutRounding)
        };
    }

    private static decimal GlobalDiscountAmount(decimal itemsTotal, SaleGlobalDiscount? discount)
    {
        // A negative items total gets no discount. A percent discount takes precedence over a
        // fixed value.
        if (discount is null || itemsTotal < 0m)
        {
            return 0m;
        }

        if (discount.Percent is { } percent)
        {
            return Money.Round(itemsTotal * 100m * (percent / 100m) / 100m, MidpointRounding.AwayFromZero);
        }

        if (discount.FixedValue is not { } amount)
        {
            throw new InvalidOperationException("Fixed discount value is not defined");
        }

        return amount;
    }

    private static decimal[] GlobalDiscountParts(IReadOnlyList<TotalsLine> items, decimal globalDiscount)
    {
        var result = new decimal[items.Count];
        if (items.Count == 0 || globalDiscount == 0m)
        {
            return result;
        }

        var positiveTotal = items.Where(it => it.Amount > 0m).Sum(it => it.Amount);
        var shares = positiveTotal > 0m
            ? items.Select((it, i) => (Index: i, Amount: it.Amount))
                .Where(it => it.Amount > 0m)
                .OrderBy(it => it.Amount)
                .Select(it => (it.Index, Share: it.Amount / positiveTotal))
                .ToList()
            : items.Select((_, i) => (Index: i, Share: 1m / items.Count)).ToList();
        // Parts are computed on the absolute amount and then re-signed, so a negative discount
        // also rounds down in magnitude.
        var sign = Math.Sign(globalDiscount);
        var absoluteDiscount = Math.Abs(globalDiscount);
        var distributed = 0m;
        for (var i = 0; i < shares.Count; i++)
        {
            var part = i == shares.Count - 1
                ? absoluteDiscount - distributed
                : Money.RoundDown(absoluteDiscount * shares[i].Share);
            distributed += part;
            result[shares[i].Index] = sign * part;
        }
        return result;
    }

    private static LineTotals LineTotals(TotalsLine line, decimal globalDiscountPart)
    {
        if (line.VatRate is not { } vatRate)
        {
            return new LineTotals(null, line.Amount, globalDiscountPart);
        }
        if (vatRate is < 0m or > 100m)
        {
            throw new ArgumentOutOfRangeException(nameof(line), "The VAT rate must be between 0 and 100");
        }

        // Amounts include VAT, so VAT is the amount times the rate divided by 100 plus the rate.
        // For example, 125 at 25% gives 25 VAT and 100 net. A line without a rate gets null VAT
        // and keeps all of its amount as net.
        var vat = Money.Round(line.Amount / (100m + vatRate) * vatRate, MidpointRounding.ToEven);
        return new LineTotals(vat, line.Amount - vat, globalDiscountPart);
    }

    private static decimal RoundingPayment(SaleTotalsInput input, decimal totalWithDiscount)
    {
        var mode = input.RoundingMode;
        var total = Money.Round(totalWithDiscount, mode) + input.ChargesIncludedInBalance;
        var lastPayment = input.Payments.LastOrDefault();
        // There is no rounding when the rounded total is zero. Unless rounding is forced, there is
        // also none when no payment is cash or the last payment is not cash.
        if (total == 0m || (!input.ForceCashRounding && (!input.Payments.Any(it => it.IsCash) || lastPayment is { IsCash: false })))
        {
            return 0m;
        }

        var roundingAmount = CashRoundingAmount(total, input.MinimumCashAmount);
        if (roundingAmount == 0m)
        {
            return 0m;
        }

        // Completed payments are summed, with rounding after each step. The negated rounding
        // amount is returned only if the balance after rounding is not positive, and is not
        // negative on a negative total.
        var paidForCashRounding = input.Payments.Where(it => !it.IsInProgress).Aggregate(0m, (sum, it) => Money.Round(sum + it.Amount, mode));
        var totalWithCashRounding = Money.Round(total + roundingAmount - paidForCashRounding, mode);
        return totalWithCashRounding > 0m || (totalWithCashRounding < 0m && total < 0m) ? 0m : -roundingAmount;
    }

    private static decimal CashRoundingAmount(decimal source, decimal? minimumCashAmount)
    {
        if (minimumCashAmount is not { } roundingAmount)
        {
            return 0m;
        }

        // Takes the remainder of the absolute source modulo the cash unit, worked in hundredths.
        // Below half a unit it rounds down, otherwise up. With a unit of 0.05, 12.37 leaves 0.02
        // and gives -0.02, while 12.38 leaves 0.03 and gives +0.02. The result's sign follows the
        // source.
        var remainder = decimal.Round(Math.Abs(source) * 100m % (roundingAmount * 100m) / 100m, 2);
        var result = remainder < roundingAmount / 2m ? -remainder : decimal.Round(roundingAmount - remainder, 2);
        return source < 0m ? -result : result;
    }
}
