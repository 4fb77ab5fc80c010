namespace Qualara.PointOfSale.Kernel.Totals;

/// <summary>
/// One payment of a sale (input of the closing totals algorithm).
/// </summary>
/// <param name="Amount">Payment amount.</param>
/// <param name="IsCash">The payment type is cash money.</param>
/// <param name="IsInProgress">The payment is in progress (an EFT request awaits its result and its status is not set yet).</param>
public sealed record TotalsPayment(decimal Amount, bool IsCash, bool IsInProgress);
