/*
 * Pairs a StockItem with its availability rows; the class has no constructor, so Items starts out
 * null.
 */
using System.Collections.Generic;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAvailabilityResult
    {
        public IReadOnlyList<GetProductAvalabilityResultItem> Items { get; set; }

        public StockItem StockItem { get; set; }
    }
}
