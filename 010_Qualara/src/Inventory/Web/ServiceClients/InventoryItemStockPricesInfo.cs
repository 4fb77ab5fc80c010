/*
 * Holds cost, default cost and sales prices for one StockItem. The two cost prices are nullable,
 * while SalesPrice defaults to zero.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryItemStockPricesInfo
    {
        public decimal? CostPrice { get; set; }
        public decimal? DefaultCostPrice { get; set; }
        public decimal SalesPrice { get; set; }
        public StockItem StockItem { get; set; }
    }
}
