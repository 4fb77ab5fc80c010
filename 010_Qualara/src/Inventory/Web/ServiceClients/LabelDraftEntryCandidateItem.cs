/*
 * Holds a chosen candidate: stock draft entry id, barcode id, integer quantity and an Optional
 * variant id.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class LabelDraftEntryCandidateItem
    {
        public int BarcodeId { get; set; }
        public int Quantity { get; set; }
        public int StockDraftEntryId { get; set; }
        public Optional<int> VariantId { get; set; }
    }
}
