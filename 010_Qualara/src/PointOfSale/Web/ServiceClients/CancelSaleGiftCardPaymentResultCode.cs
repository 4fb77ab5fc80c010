/*
 * Outcome codes for cancelling a gift card payment on a sale.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CancelSaleGiftCardPaymentResultCode
{
    Success = 1,
    SaleNotExists = 2,
    GiftCardNotExists = 2,
    SalePaymentNotExists = 3,
    WithdrawNotExists = 3,
    AlreadyCanceled = 4,
}
