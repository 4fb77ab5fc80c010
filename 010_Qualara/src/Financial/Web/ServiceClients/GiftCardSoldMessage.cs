/*
 * Message announcing a gift card sale; GiftCardId must be set on creation, and the other envelope
 * fields may be assigned later.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Financial.Web.ServiceClients;

public class GiftCardSoldMessage : IMessage
{
	public DateTimeOffset CreatedAt { get; set; } = default!;

	public string EventType { get; set; } = default!;

	public required int GiftCardId { get; set; }

	public string SenderModule { get; set; } = default!;

	public int SerializedMessageId { get; set; } = default!;

	public TenantDescriptor Tenant { get; set; } = default!;
}
