using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// This message is issued each time a subscription is updated in Billwerk if payment method already exists
/// for the check to see if it's identical
/// </summary>
public class BillwerkSubscriptionPaymentMethodExistsMessage : IMessage
{
    public DateTimeOffset CreatedAt { get; set; }
    public string EventType { get; set; } = null!;
    public string SenderModule { get; set; } = null!;
    public int SerializedMessageId { get; set; }
    /// <summary>
    /// SubscriptionId is the only required member, so every message names the subscription whose
    /// payment method is checked.
    /// </summary>
    public required int SubscriptionId { get; set; }
    public TenantDescriptor Tenant { get; set; } = null!;
}
