/*
 * Message announcing that a withdraw was discarded; it names both the gift card and the withdraw,
 * and both ids must be given at creation.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Financial.Web.ServiceClients;

public class GiftCardWithdrawDiscardedMessage : IMessage
{
	public DateTimeOffset CreatedAt { get; set; } = default!;

	public string EventType { get; set; } = default!;

	public required int GiftCardId { get; set; }

	public string SenderModule { get; set; } = default!;

	public int SerializedMessageId { get; set; } = default!;

	public TenantDescriptor Tenant { get; set; } = default!;

	public required int WithdrawId { get; set; }
}
