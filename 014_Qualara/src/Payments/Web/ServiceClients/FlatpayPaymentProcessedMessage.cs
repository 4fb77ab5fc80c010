/*
 * Carries FLATPAY payment results as an IMessage, and one message can hold several
 * FlatpayPaymentInfo entries.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// This message contains results of payments processing in FLATPAY
/// </summary>
public class FlatpayPaymentProcessedMessage : IMessage
{
    public DateTimeOffset CreatedAt { get; set; }
    public string EventType { get; set; } = null!;
    /// <summary>
    /// Required, so every sender must supply the list, though the language still allows it to be
    /// empty.
    /// </summary>
    public required IReadOnlyList<FlatpayPaymentInfo> Payments { get; set; }
    public string SenderModule { get; set; } = null!;
    public int SerializedMessageId { get; set; }
    public TenantDescriptor Tenant { get; set; } = null!;
}
