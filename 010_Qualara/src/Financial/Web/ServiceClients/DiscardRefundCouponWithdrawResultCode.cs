/*
 * Refund coupon withdraw discard results, numbered 1 to 4.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum DiscardRefundCouponWithdrawResultCode
    {
        Success = 1,
        RefundCouponNotExists,
        WithdrawNotExists,
        WithdrawAlreadyDiscarded
    }
}
