/*
 * Vipps agreement record with audit info for creation and update. DisplayName is nullable, and
 * Webhook is a nullable reference to at most one VippsWebhook. DebuggerDisplay shows only its Id.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Payments.Web.ServiceClients;

[DebuggerDisplay("VippsAgreement Id={" + nameof(Id) + "}")]
public class VippsAgreement
{
    public ModificationInfo CreatedInfo { get; set; } = default!;

    public string? DisplayName { get; set; }

    public int Id { get; set; }

    public ModificationInfo UpdatedInfo { get; set; } = default!;

    public VippsWebhook? Webhook { get; set; }
}
