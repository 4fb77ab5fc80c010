// Generated
#nullable disable

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Links one withdrawal Id to its refund coupon's Id and identifier.
/// </summary>
public class RefundCouponWithdrawData
{
    public int RefundCouponId { get; set; }

    public string RefundCouponIdentifier { get; set; }

    public int WithdrawId { get; set; }
}
