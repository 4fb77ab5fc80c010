/*
 * Outcome of adding several sales orders; CompletedWithErrors is kept apart from Success.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum AddSalesOrdersToSaleResultCode
{
    Success = 1,
    SaleNotExists = 2,
    IncorrectSaleState = 3,
    CompletedWithErrors = 4,
}
