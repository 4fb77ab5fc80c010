// Generated
#nullable disable

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Holds one page of refund coupons as an IPageResult. Entries starts as an empty list, and
/// OverallEntryCount is nullable, so it can stay unset whatever the page holds.
/// </summary>
public class RefundCouponPagedResult : IPageResult<RefundCoupon>
{
    public IList<RefundCoupon> Entries { get; set; }

    public int? OverallEntryCount { get; set; }

    public RefundCouponPagedResult()
    {
        this.Entries = new System.Collections.Generic.List<RefundCoupon>();
    }
}
