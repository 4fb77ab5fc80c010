/*
 * Pairs a stock draft with the number of its entries.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockDraftInfo
    {
        public StockDraft StockDraft { get; set; } = default!;

        public int StockDraftEntriesCount { get; set; }
    }
}
