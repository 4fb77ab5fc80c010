using System.Diagnostics;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Stores info about an invoice line in Billwerk associated with a <see cref="BillwerkInvoice"/>
/// </summary>
[DebuggerDisplay($"{nameof(BillwerkInvoiceLine)} Id={{Id}}")]
public class BillwerkInvoiceLine
{
    /// <summary>
    /// The amount the line is charging. Can be negative (e.g. for discounts).
    /// </summary>
    public required int AmountInMinorUnits { get; set; }

    /// <summary>
    /// The unique ID of the invoice line in QUALARA and Billwerk, assigned by Billwerk
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// The description of the line as it will appear on the invoice
    /// </summary>
    public required string OrderText { get; set; }

    /// <summary>
    /// The percentage of VAT that applies to the order amount (e.g., 0.25 for 25% VAT)
    /// </summary>
    public required decimal VatDecimalPercent { get; set; }
}
