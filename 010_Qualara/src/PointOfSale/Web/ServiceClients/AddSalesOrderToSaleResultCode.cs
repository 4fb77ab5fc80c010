/*
 * Outcome of adding one sales order to a sale: Success is 1, and values 2 to 6 name reasons it was
 * refused.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum AddSalesOrderToSaleResultCode
{
    Success = 1,
    SalesOrderNotExists = 2,
    SalesOrderIsIncorrectState = 3,
    SalesOrderHasNotSupportedSaleItems = 4,
    SalesOrderHasWrongInstanceVariantCombination = 5,
    SalesOrderCannotBeAllocatedInStock = 6,
}
