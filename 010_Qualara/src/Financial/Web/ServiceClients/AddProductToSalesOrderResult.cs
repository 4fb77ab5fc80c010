/*
 * Result listing sales order items, which start empty, and a stock allocation result that stays
 * null until set.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class AddProductToSalesOrderResult
    {
        public IList<SalesOrderItem> salesOrderItems { get; set; } = [];
        public StockAllocationResult stockAllocationResult { get; set; }
    }
}
