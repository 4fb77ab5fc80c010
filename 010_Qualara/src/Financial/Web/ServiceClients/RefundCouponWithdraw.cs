// Generated
#nullable disable

using System;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Holds one withdrawal from a refund coupon, with its amount, kind, state, related entity and
/// audit info. The debugger shows it by Id, for example "RefundCouponWithdraw Id=3".
/// </summary>
[System.Diagnostics.DebuggerDisplay($$"""RefundCouponWithdraw Id={{{nameof(Id)}}}""")]
public class RefundCouponWithdraw
{
    public decimal Amount { get; set; }

    public ModificationInfo CreatedInfo { get; set; }

    public int Id { get; set; }

    public RefundCouponWithdrawKind Kind { get; set; }

    public int OrganizationalUnitId { get; set; }

    /// <summary>
    /// Nullable, so a withdrawal can exist without a registration time.
    /// </summary>
    public DateTimeOffset? RegisteredAt { get; set; }

    public string RelatedEntityDescription { get; set; }

    public int? RelatedEntityId { get; set; }

    public RefundCouponWithdrawState State { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }
}
