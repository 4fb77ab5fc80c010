/*
 * Links a stock draft entry id to its overall count.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockDraftEntryOverallCount
    {
        public decimal OverallCount { get; set; }

        public int StockDraftEntryId { get; set; }
    }
}
