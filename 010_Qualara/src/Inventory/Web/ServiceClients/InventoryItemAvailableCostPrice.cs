/*
 * Pairs a StockItemToQuantity with a nullable CostPrice.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryItemAvailableCostPrice
    {
        public decimal? CostPrice { get; set; }
        public StockItemToQuantity StockItemToQuantity { get; set; }
    }
}
