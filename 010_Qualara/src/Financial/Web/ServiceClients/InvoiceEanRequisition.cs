/*
 * Tracks one EAN requisition for an invoice: the customer and optional other payer, an error text,
 * timestamps for queueing, sending and processing, and the Logiq delivery state, external id and
 * status error.
 */
using System.Diagnostics;

using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay($"{nameof(InvoiceEanRequisition)} Id={{{nameof(Id)}}}")]
public class InvoiceEanRequisition
{
    public ModificationInfo CreatedInfo { get; set; }
    public EanCustomerDescriptor Customer { get; set; }
    public string Error { get; set; }
    public int Id { get; set; }
    public InvoiceReference Invoice { get; set; }
    /// <summary>
    /// The Logiq fields and timestamps are nullable, so null means no value has been recorded for
    /// that step.
    /// </summary>
    public LogiqDeliveryState? LogiqDeliveryState { get; set; }
    public string LogiqDeliveryStatusError { get; set; }
    public string LogiqExternalId { get; set; }
    public DateTimeOffset? LogiqLastDeliveryStatusCheckedAt { get; set; }
    public int OrganizationalUnitId { get; set; }
    public EanCustomerDescriptor OtherPayer { get; set; }
    public DateTimeOffset? ProcessedAt { get; set; }
    public DateTimeOffset? QueuedToCheckDeliveryStatusAt { get; set; }
    public DateTimeOffset? QueuedToSendAt { get; set; }
    public DateTimeOffset? SentAt { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}
