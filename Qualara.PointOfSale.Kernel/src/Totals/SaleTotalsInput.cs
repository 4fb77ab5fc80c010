using System.Collections.Generic;

namespace Qualara.PointOfSale.Kernel.Totals;

/// <summary>
/// Input of the closing totals algorithm (<see cref="ISaleTotalsCalculator"/>).
/// </summary>
public sealed record SaleTotalsInput
{
    /// <summary>
    /// Items of the sale.
    /// </summary>
    public required IReadOnlyList<TotalsLine> Items { get; init; }

    /// <summary>
    /// Return items of the sale.
    /// </summary>
    public required IReadOnlyList<TotalsLine> ReturnItems { get; init; }

    /// <summary>
    /// Global discount of the sale, <c>null</c> if the sale has no global discount.
    /// </summary>
    public SaleGlobalDiscount? GlobalDiscount { get; init; }

    /// <summary>
    /// Value of additional charges included in the balance to pay (e.g. extra payments that are already added to the
    /// total).
    /// </summary>
    public decimal ChargesIncludedInBalance { get; init; }

    /// <summary>
    /// Payments of the sale.
    /// </summary>
    public required IReadOnlyList<TotalsPayment> Payments { get; init; }

    /// <summary>
    /// Specific amount in cash (a part of the total paid in cash above which no cash back should be returned),
    /// <c>null</c> if the whole payment can be returned as the cash back.
    /// </summary>
    public decimal? MinimumCashAmount { get; init; }

    /// <summary>
    /// Cash rounding is forced even if the total is rounded after VAT (e.g. when an extra payment is entered).
    /// </summary>
    public bool ForceCashRounding { get; init; }

    /// <summary>
    /// Rounding mode of monetary values.
    /// </summary>
    public required MoneyRoundingMode RoundingMode { get; init; }

    /// <summary>
    /// The sale is just being completed (status change to sale), not an interim calculation during entry of a sale.
    /// </summary>
    public bool IsCompleting { get; init; }
}
