/*
 * Message announcing a new withdraw on a gift card; GiftCardId and WithdrawId are both required,
 * and the remaining envelope fields may be set later.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Financial.Web.ServiceClients;

public class GiftCardWithdrawCreatedMessage : IMessage
{
	public DateTimeOffset CreatedAt { get; set; } = default!;

	public string EventType { get; set; } = default!;

	public required int GiftCardId { get; set; }

	public string SenderModule { get; set; } = default!;

	public int SerializedMessageId { get; set; } = default!;

	public TenantDescriptor Tenant { get; set; } = default!;

	public required int WithdrawId { get; set; }
}
