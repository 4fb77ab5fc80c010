/*
 * Pairs a result code with the stock draft entry id it concerns.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	public class RejectStockTransferEntryForStockDraftEntryResult
	{
		public RejectStockTransferEntryForStockDraftEntryResultCode Code { get; set; }
		public int StockDraftEntryId { get; set; }
	}
}
