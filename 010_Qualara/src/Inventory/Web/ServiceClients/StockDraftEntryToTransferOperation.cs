/*
 * Maps a draft entry id to a nullable transfer operation id.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockDraftEntryToTransferOperation
    {
        public int StockDraftEntryId { get; set; }

        public int? TransferOperationId { get; set; }
    }
}
