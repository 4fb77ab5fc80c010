/*
 * Messaging envelope that reports a new state for one Vipps e-payment by PaymentId. It carries the
 * standard IMessage fields: creation time, event type, sender module, serialized message id and
 * tenant. Unlike the payment record, State here has no default! initializer.
 */
using System;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Payments.Web.ServiceClients;

public class VippsEPaymentStateChangedMessage : IMessage
{
    public DateTimeOffset CreatedAt { get; set; }

    public string EventType { get; set; } = default!;

    public int PaymentId { get; set; }

    public string SenderModule { get; set; } = default!;

    public int SerializedMessageId { get; set; }

    public VippsEPaymentState State { get; set; }

    public TenantDescriptor Tenant { get; set; } = default!;
}
