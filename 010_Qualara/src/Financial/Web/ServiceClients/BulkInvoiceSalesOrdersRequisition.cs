/*
 * Tracks one queued bulk invoicing job for a main sales order: the requester, worker state,
 * timestamps, error text and the generated invoice, which may be null.
 */
using System.Diagnostics;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("BulkInvoiceSalesOrdersRequisition Id={Id}")]
public class BulkInvoiceSalesOrdersRequisition
{
    public DateTimeOffset CreatedAt { get; set; }

    public string? Error { get; set; }

    public Invoice? GeneratedInvoice { get; set; }

    public int Id { get; set; }

    public int MainSalesOrderId { get; set; }

    public int RequestedBy { get; set; }

    /// <summary>
    /// The other sales order ids are held as one string rather than a list, so code that reads it
    /// must parse it in the same form that wrote it.
    /// </summary>
    public string SerializedOtherSalesOrderIds { get; set; }

    public BackgroundWorkerRequisitionState State { get; set; }

    public DateTimeOffset UpdatedAt { get; set; }
}
