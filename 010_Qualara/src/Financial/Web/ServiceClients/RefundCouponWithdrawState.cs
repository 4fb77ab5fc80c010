/*
 * Gives the withdraw state of a refund coupon: Ok = 1 or Discarded = 2.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RefundCouponWithdrawState
{
    Ok = 1,
    Discarded = 2,
}
