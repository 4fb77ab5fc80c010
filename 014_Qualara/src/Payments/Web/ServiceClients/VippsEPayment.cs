/*
 * Vipps e-payment record that ties one sales unit to its amount, state, string reference and
 * external payment reference. It also holds poll scheduling info, a nullable capture trace and
 * audit info for creation and update. Refunds and WebhookMessages start as empty lists, so a new
 * payment has neither until items are added. DebuggerDisplay shows only its Id.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Payments.Web.ServiceClients;

[DebuggerDisplay("VippsEPayment Id={" + nameof(Id) + "}")]
public class VippsEPayment
{
    public VippsAmount Amount { get; set; } = default!;

    public NullableTraceInfo? CaptureInfo { get; set; }

    public ModificationInfo CreatedInfo { get; set; } = default!;

    public ExternalPaymentReference ExternalReference { get; set; } = default!;

    public int Id { get; set; }

    public VippsEPaymentPollInfo PollInfo { get; set; } = default!;

    public string Reference { get; set; } = default!;

    public IList<VippsEPaymentRefund> Refunds { get; set; } = new List<VippsEPaymentRefund>();

    /// <summary>
    /// SalesUnit and SalesUnitId are two separate properties with no shown link between them, so
    /// one can be set without the other.
    /// </summary>
    public VippsSalesUnit SalesUnit { get; set; } = default!;

    public int SalesUnitId { get; set; }

    public VippsEPaymentState State { get; set; } = default!;

    public ModificationInfo UpdatedInfo { get; set; } = default!;

    public IList<VippsEPaymentWebhookMessage> WebhookMessages { get; set; } = new List<VippsEPaymentWebhookMessage>();
}
