/*
 * Message announcing that a gift card's discarding was undone; it has the same envelope fields as
 * the other gift card messages, with GiftCardId the one required value.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Financial.Web.ServiceClients;

public class GiftCardDiscardingUndoneMessage : IMessage
{
	public DateTimeOffset CreatedAt { get; set; } = default!;

	public string EventType { get; set; } = default!;

	public required int GiftCardId { get; set; }

	public string SenderModule { get; set; } = default!;

	public int SerializedMessageId { get; set; } = default!;

	public TenantDescriptor Tenant { get; set; } = default!;
}
