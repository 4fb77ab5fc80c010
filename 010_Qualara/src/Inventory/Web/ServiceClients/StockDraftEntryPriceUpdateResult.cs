/*
 * Reports the result kind of a price update, with an optional error text.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockDraftEntryPriceUpdateResult
    {
        public string? Error { get; set; }

        public StockDraftEntryPriceUpdateResultKind Kind { get; set; }
    }
}
