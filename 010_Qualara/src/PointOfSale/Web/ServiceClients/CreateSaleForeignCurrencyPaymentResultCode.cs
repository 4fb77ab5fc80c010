/*
 * Foreign currency payment outcome: missing sale or wrong sale state.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CreateSaleForeignCurrencyPaymentResultCode
{
    Success = 1,
    SaleNotExists = 2,
    SaleInIncorrectState = 3,
}
