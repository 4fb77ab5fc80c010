/*
 * Refund coupon payment outcome: coupon missing, already used, or not enough money.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CreateRefundCouponPaymentResultCode
{
    Success = 1,
    SaleNotExists = 2,
    RefundCouponNotExists = 3,
    RefundCouponIsUsed = 4,
    NotEnoughMoney = 5,
}
