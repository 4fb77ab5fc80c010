/*
 * Webhook message stored for a Vipps e-payment. It holds the event kind, an amount in minor units
 * with currency, the event Timestamp and audit info. IdempotencyKey is a string held alongside the
 * event. The message links to its payment through both Payment and PaymentId. DebuggerDisplay
 * shows only its Id.
 */
using System;
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Payments.Web.ServiceClients;

[DebuggerDisplay("VippsEPaymentWebhookMessage Id={" + nameof(Id) + "}")]
public class VippsEPaymentWebhookMessage
{
    public VippsAmount Amount { get; set; } = default!;

    public ModificationInfo CreatedInfo { get; set; } = default!;

    public VippsEPaymentWebhookEventKind EventKind { get; set; }

    public int Id { get; set; }

    public string IdempotencyKey { get; set; } = default!;

    public VippsEPayment Payment { get; set; } = default!;

    public int PaymentId { get; set; }

    public DateTimeOffset Timestamp { get; set; }

    public ModificationInfo UpdatedInfo { get; set; } = default!;
}
