namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// Charge candidate that references an invoice by id and number, with its
/// total, the amount still remaining, and the amount the operator wants
/// to pay against it.
/// </summary>
public sealed record InvoiceCharge(
    int InvoiceId,
    long Number,
    decimal TotalAmount,
    decimal RemainingAmount,
    decimal AmountToPay);
