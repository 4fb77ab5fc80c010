/*
 * Sale creation outcome; both failure codes concern signed transactions on the cash register.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CreateSaleResultCode
{
    Success = 1,
    SignedTransactionsNotSupportedByCashRegister = 2,
    SigningCertificateNotDefinedOnCashRegister = 3,
}
