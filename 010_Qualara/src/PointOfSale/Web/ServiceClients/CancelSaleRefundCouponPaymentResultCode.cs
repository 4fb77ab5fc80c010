/*
 * Outcome codes for cancelling a refund coupon payment on a sale.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CancelSaleRefundCouponPaymentResultCode
{
    Success = 1,
    SaleNotExists = 2,
    RefundCouponNotExists = 2,
    SalePaymentNotExists = 3,
    WithdrawNotExists = 3,
    AlreadyCanceled = 4,
}
