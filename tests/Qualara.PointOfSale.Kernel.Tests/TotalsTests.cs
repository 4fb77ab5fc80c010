/*
 * Checks the sale totals calculator: the VAT split, rounding a cash payment to the cash step, the
 * missing amount and the change, payments still in progress, and a global discount spread over the
 * lines. The helper builds a completing sale of one line at 25 % VAT, with a cash step of 0.05
 * unless a test passes another.
 */
using Qualara.PointOfSale.Kernel.Totals;

namespace Qualara.PointOfSale.Kernel.Tests;

public class TotalsTests
{
    private static readonly SaleTotalsCalculator Calculator = new();

    private static SaleTotals Totals(IReadOnlyList<TotalsPayment> payments, decimal amount = 12.37m, decimal? cashStep = 0.05m) =>
        Calculator.Calculate(new SaleTotalsInput
        {
            Items = [new TotalsLine(amount, 25m)], ReturnItems = [], Payments = payments, MinimumCashAmount = cashStep,
            RoundingMode = MoneyRoundingMode.Standard, IsCompleting = true,
        });

    [Fact]
    public void Cash_sale_is_rounded_to_the_cash_step_and_splits_vat()
    {
        // 12.37 rounds to 12.35 at a 0.05 step, so 0.02 is rounded away and 12.35 in cash pays in
        // full; 12.37 / 1.25 = 9.896 gives 9.90 without VAT and 2.47 of VAT.
        var totals = Totals([new TotalsPayment(12.35m, IsCash: true, IsInProgress: false)]);

        Assert.Equal((12.37m, 9.90m, 2.47m), (totals.Total, totals.TotalWithoutVat, totals.Items[0].VatAmount));
        Assert.Equal((0.02m, 0m, 0m), (totals.RoundingPayment, totals.MissingAmount, totals.CashBack));
    }

    [Fact]
    public void Cash_rounding_goes_up_past_half_a_step_and_change_is_due_on_overpayment()
    {
        // 12.38 rounds up to 12.40, a rounding of -0.02; paying 20 leaves 20 − 12.40 = 7.60 of
        // change, reported as -7.60.
        var totals = Totals([new TotalsPayment(20m, IsCash: true, IsInProgress: false)], amount: 12.38m);

        Assert.Equal(-0.02m, totals.RoundingPayment);
        // A negative cash back is the change to give (the app shows -CashBack).
        Assert.Equal((-7.60m, -7.60m), (totals.MissingAmount, totals.CashBack));
    }

    [Fact]
    public void No_cash_rounding_when_the_last_payment_is_by_card_or_no_step_is_set()
    {
        Assert.Equal(0m, Totals([new TotalsPayment(5m, true, false), new TotalsPayment(7.37m, false, false)]).RoundingPayment);
        Assert.Equal(0m, Totals([new TotalsPayment(12.37m, true, false)], cashStep: null).RoundingPayment);
    }

    [Fact]
    public void Payment_in_progress_counts_as_paid_but_not_towards_change()
    {
        // While the sale is not completing, the card payment in progress covers the 100 and
        // nothing is missing or due back; the same input while completing reports 100 as cash
        // back.
        var totals = Calculator.Calculate(new SaleTotalsInput
        {
            Items = [new TotalsLine(100m, 25m)], ReturnItems = [], Payments = [new TotalsPayment(100m, false, IsInProgress: true)],
            RoundingMode = MoneyRoundingMode.Standard,
        });

        Assert.Equal((0m, 0m), (totals.MissingAmount, totals.CashBack));
        Assert.Equal(100m, Calculator.Calculate(new SaleTotalsInput
        {
            Items = [new TotalsLine(100m, 25m)], ReturnItems = [], Payments = [new TotalsPayment(100m, false, IsInProgress: true)],
            RoundingMode = MoneyRoundingMode.Standard, IsCompleting = true,
        }).CashBack);
    }

    [Fact]
    public void Global_discount_is_spread_over_positive_lines_and_sums_exactly()
    {
        var totals = Calculator.Calculate(new SaleTotalsInput
        {
            Items = [new TotalsLine(1m, null), new TotalsLine(2m, null), new TotalsLine(-1m, null)],
            ReturnItems = [new TotalsLine(0.5m, null)],
            GlobalDiscount = new SaleGlobalDiscount { FixedValue = 10m }, Payments = [], RoundingMode = MoneyRoundingMode.Standard,
        });

        Assert.Equal([3.33m, 6.67m, 0m], totals.Items.Select(it => it.GlobalDiscountPart));
        Assert.Equal((1.5m, -8.5m, null), (totals.Total, totals.TotalWithDiscount, totals.Items[0].VatAmount));

        var percent = Calculator.Calculate(new SaleTotalsInput
        {
            Items = [new TotalsLine(19.99m, 25m)], ReturnItems = [], GlobalDiscount = new SaleGlobalDiscount { Percent = 15 },
            Payments = [], RoundingMode = MoneyRoundingMode.Standard,
        });
        // 15 % of 19.99 is 2.9985, which rounds to 3.00.
        Assert.Equal(3.00m, percent.GlobalDiscountAmount);
    }
}
