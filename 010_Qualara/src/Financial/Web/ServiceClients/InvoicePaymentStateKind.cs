namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Represents the state of the payment.
/// </summary>
public enum InvoicePaymentStateKind
{
    /// <summary>
    /// Payment has been created but has not been captured.
    /// </summary>
    Created = 1,

    /// <summary>
    /// Payment has been captured.
    /// </summary>
    Captured = 2,

    /// <summary>
    /// Payment was moved to another invoice.
    /// </summary>
    MovedToAnotherInvoice = 3,
}
