/*
 * Message implementing IMessage that carries the ids of outgoing payments to download, along with
 * the sender module, event type, tenant, creation time, serialized message id and agent profile
 * id.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Financial.Web.ServiceClients;

public class RequestOutgoingPaymentsDownload : IMessage
{
    public int AgentProfileId { get; set; }

    public DateTimeOffset CreatedAt { get; set; }

    public string EventType { get; set; }

    public List<int> OutgoingPaymentIds { get; set; }

    /// <summary>
    /// Starts the id list empty, so senders can add to it without a null check; the public setter
    /// can still replace it.
    /// </summary>
    public RequestOutgoingPaymentsDownload()
    {
        OutgoingPaymentIds = new List<int>();
    }

    public string SenderModule { get; set; }

    public int SerializedMessageId { get; set; }

    public TenantDescriptor Tenant { get; set; }
}
