/*
 * Vipps sales unit. It belongs to one agreement, through both Agreement and AgreementId, and to an
 * organizational unit id. It has a display name, a nullable merchant serial number and audit info.
 * MerchantCallbackQrs starts as an empty list. Each QR in the list points back to its sales unit
 * through SalesUnit and SalesUnitId. DebuggerDisplay shows only its Id.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Payments.Web.ServiceClients;

[DebuggerDisplay("VippsSalesUnit Id={" + nameof(Id) + "}")]
public class VippsSalesUnit
{
    public VippsAgreement Agreement { get; set; } = default!;

    public int AgreementId { get; set; }

    public ModificationInfo CreatedInfo { get; set; } = default!;

    public string DisplayName { get; set; } = default!;

    public int Id { get; set; }

    public IList<VippsMerchantCallbackQr> MerchantCallbackQrs { get; set; } = new List<VippsMerchantCallbackQr>();

    public string? MerchantSerialNumber { get; set; }

    public int OrganizationalUnitId { get; set; }

    public ModificationInfo UpdatedInfo { get; set; } = default!;
}
