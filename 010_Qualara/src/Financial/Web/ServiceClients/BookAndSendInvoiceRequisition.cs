/*
 * Tracks one invoice queued for booking and sending: which invoice, who requested it, how to send
 * it, its worker state and timestamps. It also holds nullable ids for an EAN invoice, an email
 * queue item and a report, plus nullable error text.
 */
using System.Diagnostics;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("BookAndSendInvoiceRequisition Id={Id}")]
public class BookAndSendInvoiceRequisition
{
    /// <summary>
    /// Groups requisitions under one Guid. BookAndSendInvoicesResult carries a BulkGuid of the same
    /// type, but nullable.
    /// </summary>
    public Guid BulkGuid { get; set; }

    public DateTimeOffset CreatedAt { get; set; }

    public int? EanInvoiceId { get; set; }

    public int? EmailQueueItemId { get; set; }

    public string? Error { get; set; }

    public int Id { get; set; }

    public Invoice Invoice { get; set; }

    public int InvoiceId { get; set; }

    public int? ReportId { get; set; }

    public int RequestedBy { get; set; }

    public SendBookedInvoiceMethod SendMethod { get; set; }

    public BackgroundWorkerRequisitionState State { get; set; }

    public DateTimeOffset UpdatedAt { get; set; }
}
