/*
 * Vipps merchant callback QR owned by one sales unit, through both SalesUnit and SalesUnitId. It
 * holds the QR content string, a string GlobalId, and a nullable image URL and location
 * description. Check-in state is spread over three fields: HasActualCheckin, the nullable time the
 * last check-in was requested, and nullable info on the last check-in. The last of these holds a
 * time and a customer token. DebuggerDisplay shows only its Id.
 */
using System;
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Payments.Web.ServiceClients;

[DebuggerDisplay("VippsMerchantCallbackQr Id={" + nameof(Id) + "}")]
public class VippsMerchantCallbackQr
{
    public string Content { get; set; } = default!;

    public ModificationInfo CreatedInfo { get; set; } = default!;

    public string GlobalId { get; set; } = default!;

    public bool HasActualCheckin { get; set; }

    public int Id { get; set; }

    public string? ImageUrl { get; set; }

    public VippsMerchantCallbackQrCheckinInfo? LastCheckinInfo { get; set; }

    public DateTimeOffset? LastCheckinRequestedAt { get; set; }

    public string? LocationDescription { get; set; }

    public VippsSalesUnit SalesUnit { get; set; } = default!;

    public int SalesUnitId { get; set; }

    public ModificationInfo UpdatedInfo { get; set; } = default!;
}
