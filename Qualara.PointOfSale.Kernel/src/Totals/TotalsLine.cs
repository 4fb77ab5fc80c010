namespace Qualara.PointOfSale.Kernel.Totals;

/// <summary>
/// One line of sale totals (an item or a return item).
/// </summary>
/// <param name="Amount">Amount of the line in the current VAT mode.</param>
/// <param name="VatRate">Current VAT rate of the line; <c>null</c> if the line is without VAT (its VAT rate is missing).</param>
public sealed record TotalsLine(decimal Amount, decimal? VatRate);
