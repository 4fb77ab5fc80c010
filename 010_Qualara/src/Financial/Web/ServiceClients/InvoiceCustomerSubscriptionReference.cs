/*
 * Ties an invoice to a customer subscription for the period From to To, with the accounting
 * booking references and error, plus the Billwerk invoice id and state.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay($"{nameof(InvoiceCustomerSubscriptionReference)} Id={{{nameof(Id)}}}")]
public class InvoiceCustomerSubscriptionReference
{
    public int? AccountingAppendixNumber { get; set; }
    public string AccountingBookingErrorMessage { get; set; }
    public int? AccountingDraftFlowId { get; set; }
    public int? BillwerkInvoiceId { get; set; }
    public FinancialBillwerkInvoiceState? BillwerkInvoiceState { get; set; }
    public CustomerSubscription CustomerSubscription { get; set; }
    /// <summary>
    /// Both bounds are DateTimeOffset, so the period keeps its offsets.
    /// </summary>
    public DateTimeOffset From { get; set; }
    public int Id { get; set; }
    public Invoice Invoice { get; set; }
    public DateTimeOffset To { get; set; }
}
