/*
 * Message implementing IMessage that lists shipment label ids to print, with sender, tenant and
 * timing data; it has no constructor, so its read-only id list starts null.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Financial.Web.ServiceClients;

public class RequestShipmentLabelPrint : IMessage
{
	public int AgentProfileId { get; set; }

	public DateTimeOffset CreatedAt { get; set; }

	public string EventType { get; set; }

	public string SenderModule { get; set; }

	public int SerializedMessageId { get; set; }

	public IReadOnlyList<int> ShipmentLabelIds { get; set; }

	public TenantDescriptor Tenant { get; set; }
}
