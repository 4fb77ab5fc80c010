/*
 * Result codes for withdrawing from a refund coupon, numbered 1 to 4.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CreateRefundCouponWithdrawResultCode
    {
        Success = 1,
        RefundCouponNotExists,
        RefundCouponWithdrawAlreadyExists,
        NotEnoughMoney
    }
}
