/*
 * Answers CreateStockAppendixWithDraftEntriesCommand with the fields of
 * CreateStockDraftEntriesResult plus the appendix's own StockAppendixCreateResult.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateStockAppendixWithDraftEntriesResult
    {
        /// <summary>
        /// References starts as an empty list, so it is null only if a caller assigns null.
        /// </summary>
        public CreateStockAppendixWithDraftEntriesResult()
        {
            References = new List<StockDraftEntryReference>();
        }

        public int? BookingRequisitionId { get; set; }
        public bool IsBookAttemptPerformed { get; set; }
        public IList<StockDraftEntryReference> References { get; set; }
        public StockAppendixCreateResult StockAppendixCreateResult { get; set; }
    }
}
