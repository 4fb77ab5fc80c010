/*
 * Carries an invoice state change as an IMessage: the invoice's Id and its new
 * BillwerkInvoiceState, along with the message envelope fields.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// This message is issued each time an invoice state changes
/// </summary>
public class BillwerkInvoiceStateChangedMessage : IMessage
{
    public DateTimeOffset CreatedAt { get; set; }
    public string EventType { get; set; } = null!;
    /// <summary>
    /// InvoiceId and State are required, so any object initializer must set both; the other fields
    /// may be left unset.
    /// </summary>
    public required int InvoiceId { get; set; }
    public string SenderModule { get; set; } = null!;
    public int SerializedMessageId { get; set; }
    public required BillwerkInvoiceState State { get; set; }
    public TenantDescriptor Tenant { get; set; } = null!;
}
