/*
 * Records one ePay payment on an invoice: transaction id, captured amount, who captured it,
 * payment state and optional accounting references.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay($"{nameof(InvoiceEPayPayment)} Id={{{nameof(Id)}}}")]
public class InvoiceEPayPayment
{
    public int? AccountingAppendixNumber { get; set; }
    public int? AccountingDraftFlowId { get; set; }
    public decimal CapturedAmount { get; set; }
    public InvoicePaymentCapturedBy CapturedByKind { get; set; }
    /// <summary>
    /// Unlike the int ids here, the transaction id is a long.
    /// </summary>
    public long EPayTransactionId { get; set; }
    public int Id { get; set; }
    public Invoice Invoice { get; set; }
    public int? OriginalInvoiceWithPaymentId { get; set; }
    public InvoicePaymentStateKind State { get; set; }
}
