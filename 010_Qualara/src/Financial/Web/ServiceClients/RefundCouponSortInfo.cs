// Generated
#nullable disable

using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Pairs a refund coupon sort property with a direction; both are required.
/// </summary>
public class RefundCouponSortInfo
{
    public required RefundCouponSortProperty Property { get; set; }

    public required SortDirection SortDirection { get; set; }
}
