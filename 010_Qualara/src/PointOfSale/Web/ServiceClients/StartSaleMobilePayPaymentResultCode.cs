/*
 * Success is 1. Codes 2 to 7 name setup, sale-state, concurrent-payment and external errors that
 * stop the payment from starting.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum StartSaleMobilePayPaymentResultCode
{
    Success = 1,

    MerchantVatNumberCannotBeResolved = 2,

    MobilePayPosIdNotDefined = 3,

    MobilePayPosIdInvalid = 4,

    InvalidSaleState = 5,

    OtherPaymentIsActive = 6,

    MobilePayError = 7,
}
