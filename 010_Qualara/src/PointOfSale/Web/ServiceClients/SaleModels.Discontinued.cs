/*
 * Message about a discontinued sale. It holds the same members as SaleCompletedMessage: event
 * metadata, sale id, sender module, serialized message id and tenant.
 */
using System;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Api.Messaging;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleDiscontinuedMessage : IMessage
{
	public DateTimeOffset CreatedAt { get; set; }

	public string EventType { get; set; } = null!;

	public int SaleId { get; set; }

	public string SenderModule { get; set; } = null!;

	public int SerializedMessageId { get; set; }

	public TenantDescriptor Tenant { get; set; } = null!;
}
