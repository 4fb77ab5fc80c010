// Generated
#nullable disable

using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Holds a refund coupon with its amount, the amount already withdrawn, the related entity and
/// audit info. Unlike the list-holding types in this namespace, it has no constructor, so Withdraws
/// stays null until it is assigned. The debugger shows it by Id, for example "RefundCoupon Id=7".
/// </summary>
[System.Diagnostics.DebuggerDisplay($$"""RefundCoupon Id={{{nameof(Id)}}}""")]
public class RefundCoupon
{
    public decimal Amount { get; set; }

    public ModificationInfo CreatedInfo { get; set; }

    public DateTimeOffset FinancialDate { get; set; }

    public bool HasWithdraws { get; set; }

    public int Id { get; set; }

    public string Identifier { get; set; }

    public RefundCouponKind Kind { get; set; }

    public int NumericIdentifier { get; set; }

    public int OrganizationalUnitId { get; set; }

    public string RelatedEntityDescription { get; set; }

    public int? RelatedEntityId { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }

    public decimal WithdrawnAmount { get; set; }

    /// <summary>
    /// Read-only from the holder's view; callers cannot add to it through this interface.
    /// </summary>
    public IReadOnlyCollection<RefundCouponWithdraw> Withdraws { get; set; }
}
