/*
 * Same shape as AddProductToSalesOrderResult but with capitalized member names;
 * StockAllocationResult stays null until set.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class AddProductsToSalesOrderResult
    {
        public IList<SalesOrderItem> SalesOrderItems { get; set; } = [];
        public StockAllocationResult StockAllocationResult { get; set; }
    }
}
