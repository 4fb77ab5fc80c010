/*
 * Filters draft entry sources by source id and kind.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockDraftEntrySourceFilter
    {
        public int Id { get; set; }

        public StockDraftEntrySourceKind Kind { get; set; }
    }
}
