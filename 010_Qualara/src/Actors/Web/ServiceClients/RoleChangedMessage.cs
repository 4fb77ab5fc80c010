/*
 * A message reporting a change to one role by id, with its creation time, event type, sender
 * module, serialized message id and tenant.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Actors.Web.ServiceClients;

public class RoleChangedMessage : IMessage
{
	public DateTimeOffset CreatedAt { get; set; }

	public string EventType { get; set; }

	public int RoleId { get; set; }

	public string SenderModule { get; set; }

	public int SerializedMessageId { get; set; }

	public TenantDescriptor Tenant { get; set; }
}
