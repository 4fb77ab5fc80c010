/*
 * Success, or an incorrect sale state, or no stock appendix id.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum SettleSaleReservesResultCode
{
    Success = 1,

    IncorrectSaleState = 2,

    NoStockAppendixId = 3,
}
