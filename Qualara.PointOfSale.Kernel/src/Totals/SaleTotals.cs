using System.Collections.Generic;

namespace Qualara.PointOfSale.Kernel.Totals;

/// <summary>
/// Computed totals of a sale.
/// </summary>
public sealed record SaleTotals
{
    /// <summary>
    /// Rounded total of all items, including return items (items with <see cref="TotalsLine.VatRate"/> missing, i.e. without
    /// VAT, are included in the plain amounts).
    /// </summary>
    public required decimal Total { get; init; }

    /// <summary>
    /// Total value of the global discount of the sale, distributed proportionally to all items (again including return
    /// items).
    /// </summary>
    public required decimal GlobalDiscountAmount { get; init; }

    /// <summary>
    /// Total with the global discount applied.
    /// </summary>
    public required decimal TotalWithDiscount { get; init; }

    /// <summary>
    /// Rounded total excluding VAT (items without VAT are included in the plain amounts).
    /// </summary>
    public required decimal TotalWithoutVat { get; init; }

    /// <summary>
    /// Totals of the individual items, in input order.
    /// </summary>
    public required IReadOnlyList<LineTotals> Items { get; init; }

    /// <summary>
    /// Totals of the individual return items, in input order.
    /// </summary>
    public required IReadOnlyList<LineTotals> ReturnItems { get; init; }

    /// <summary>
    /// Value of the cash rounding correction payment (negative if the rounding reduces the amount, zero if no
    /// correction).
    /// </summary>
    public required decimal RoundingPayment { get; init; }

    /// <summary>
    /// Amount still missing from the payments (positive if some amount remains to be paid).
    /// </summary>
    public required decimal MissingAmount { get; init; }

    /// <summary>
    /// Cash back amount (change given to the customer), zero if there is nothing to give back.
    /// </summary>
    public required decimal CashBack { get; init; }
}

/// <summary>
/// Totals of a single item (or return item).
/// </summary>
/// <param name="VatAmount">
/// Value of VAT of the item (current VAT), <c>null</c> if the item is without VAT (its rate is missing).
/// </param>
/// <param name="AmountWithoutVat">Amount of the item without VAT (current VAT).</param>
/// <param name="GlobalDiscountPart">Value of the global sale discount distributed to this item.</param>
public sealed record LineTotals(decimal? VatAmount, decimal AmountWithoutVat, decimal GlobalDiscountPart);
