/*
 * Refers to a stock draft entry by its id alone.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockDraftEntryReference
    {
        public int Id { get; set; }
    }
}
