/*
 * Message that carries a group's new DisplayName and its GroupId, along with creation time, event
 * type, sender module, serialized message id and tenant. It implements IMessage and
 * IPolymorphicModel.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;

public class GroupDisplayNameChanged : IMessage, IPolymorphicModel
{
	public DateTimeOffset CreatedAt { get; set; }
	public string DisplayName { get; set; }
	public string EventType { get; set; }
	public int GroupId { get; set; }
	public string SenderModule { get; set; }
	public int SerializedMessageId { get; set; }
	public TenantDescriptor Tenant { get; set; }
}
