namespace Qualara.Financial.Web.ServiceClients;

using System;

/// <summary>
/// Describes the delivery method used to send or deliver an invoice or listing to a customer.
/// </summary>
[Flags]
public enum InvoiceDeliveredByKind
{
    /// <summary>
    /// Flags come as powers of two and may be combined; for example Printed and Emailed together
    /// give 3. None means no delivery is recorded.
    /// </summary>
    None = 0,

    /// <summary>
    /// The document was printed.
    /// </summary>
    Printed = 1,

    /// <summary>
    /// The document was sent by e-mail.
    /// </summary>
    Emailed = 2,

    /// <summary>
    /// The document was downloaded.
    /// </summary>
    Downloaded = 4,

    /// <summary>
    /// The invoice was delivered as an EAN invoice.
    /// </summary>
    Ean = 8,

    /// <summary>
    /// The delivery method is historical.
    /// </summary>
    Historical = 16,
}
