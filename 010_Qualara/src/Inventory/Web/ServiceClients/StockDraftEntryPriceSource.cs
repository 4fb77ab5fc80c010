/*
 * Names a stock draft entry together with its cost and sales prices, each wrapped in Optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockDraftEntryPriceSource
    {
        public Optional<decimal> CostPrice { get; set; }

        public Optional<decimal> SalesPrice { get; set; }

        public int StockDraftEntryId { get; set; }
    }
}
