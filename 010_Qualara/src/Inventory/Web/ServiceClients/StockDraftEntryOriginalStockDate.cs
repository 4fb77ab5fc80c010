/*
 * Links a stock draft entry id to its original stock date.
 */
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockDraftEntryOriginalStockDate
    {
        public DateTimeOffset OriginalStockDate { get; set; }

        public int StockDraftEntryId { get; set; }
    }
}
