/*
 * Refund recorded against a Vipps e-payment. It holds an amount in minor units with currency, an
 * external payment reference and audit info. It points back to its payment both through the
 * Payment navigation and through PaymentId. Nothing shown keeps those two in step. DebuggerDisplay
 * shows only its Id.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Payments.Web.ServiceClients;

[DebuggerDisplay("VippsEPaymentRefund Id={" + nameof(Id) + "}")]
public class VippsEPaymentRefund
{
    public VippsAmount Amount { get; set; } = default!;

    public ModificationInfo CreatedInfo { get; set; } = default!;

    public ExternalPaymentReference ExternalReference { get; set; } = default!;

    public int Id { get; set; }

    public VippsEPayment Payment { get; set; } = default!;

    public int PaymentId { get; set; }

    public ModificationInfo UpdatedInfo { get; set; } = default!;
}
