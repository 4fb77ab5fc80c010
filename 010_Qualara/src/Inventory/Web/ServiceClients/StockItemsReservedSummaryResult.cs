/*
 * Wraps a list of reserved summaries, which the constructor starts as an empty list rather than
 * null.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockItemsReservedSummaryResult
    {
        public StockItemsReservedSummaryResult()
        {
            Summary = new List<StockItemReservedSummary>();
        }

        public IList<StockItemReservedSummary> Summary { get; set; }
    }
}
