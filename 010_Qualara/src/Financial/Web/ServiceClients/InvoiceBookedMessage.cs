/*
 * Message announcing a booked invoice with its id and identifier plus tenant, sender, event type
 * and time; here InvoiceId is not marked required.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceBookedMessage : IMessage
{
	public DateTimeOffset CreatedAt { get; set; } = default!;

	public string EventType { get; set; } = default!;

	public int InvoiceId { get; set; }

	public string InvoiceIdentifier { get; set; }

	public string SenderModule { get; set; } = default!;

	public int SerializedMessageId { get; set; } = default!;

	public TenantDescriptor Tenant { get; set; } = default!;
}
