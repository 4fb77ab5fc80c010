/*
 * Webhook registered for one Vipps agreement. It has an integer Id, a Guid GlobalId, a Url and a
 * ProtectedSecret string. DebuggerDisplay shows only its Id.
 */
using System;
using System.Diagnostics;

namespace Qualara.Payments.Web.ServiceClients;

[DebuggerDisplay("VippsWebhook Id={" + nameof(Id) + "}")]
public class VippsWebhook
{
    public VippsAgreement Agreement { get; set; } = default!;

    public Guid GlobalId { get; set; }

    public int Id { get; set; }

    public string ProtectedSecret { get; set; } = default!;

    public string Url { get; set; } = default!;
}
