/*
 * Messaging envelope that reports processed Stripe payments. It carries the standard IMessage
 * fields: creation time, event type, sender module, serialized message id and tenant. A required
 * read-only list of StripePaymentInfo entries travels with them, so one message can report several
 * payments.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Payments.Web.ServiceClients;

public class StripePaymentProcessedMessage : IMessage
{
    public DateTimeOffset CreatedAt { get; set; }

    public string EventType { get; set; } = default!;

    public required IReadOnlyList<StripePaymentInfo> Payments { get; set; }

    public string SenderModule { get; set; } = default!;

    public int SerializedMessageId { get; set; }

    public TenantDescriptor Tenant { get; set; } = default!;
}
