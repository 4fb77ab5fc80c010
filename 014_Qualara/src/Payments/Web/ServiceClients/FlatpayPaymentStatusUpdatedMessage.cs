using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// This message contains current status of a payment that was paginated via 
/// <see cref="FlatpayTerminalClient.GetNextPaymentStatusesAsync"/>
/// </summary>
public class FlatpayPaymentStatusUpdatedMessage : IMessage
{
    /// <summary>
    /// This message reports an interim status, not a final result. A terminal outcome arrives
    /// separately in FlatpayPaymentProcessedMessage. The PaymentIdentifier is upper-cased, so
    /// compare it in that form.
    /// </summary>
    public DateTimeOffset CreatedAt { get; set; }
    public string EventType { get; set; } = null!;

    /// <summary>
    /// Payment identifier that is used as the key in the dictionary that is returned from
    /// <see cref="FlatpayTerminalClient.StartPaymentAsync"/>. All the single-character 
    /// letters will become upper-case, e.g. 0c73bcaef080 -> 0C73BCAEF080.
    /// </summary>
    public required string PaymentIdentifier { get; set; }

    public string SenderModule { get; set; } = null!;
    public int SerializedMessageId { get; set; }

    /// <summary>
    /// Human readable status message providing details in case the actual result 
    /// is async, e.g. "Please present card to the terminal"
    /// </summary>
    public required string StatusMessage { get; set; }

    public TenantDescriptor Tenant { get; set; } = null!;
}
