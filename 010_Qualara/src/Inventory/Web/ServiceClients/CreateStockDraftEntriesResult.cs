/*
 * Answers CreateStockDraftEntriesCommand with a nullable booking requisition id, a flag for
 * whether a book attempt ran, and the references to the created entries.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateStockDraftEntriesResult
    {
        /// <summary>
        /// References begins as an empty list, not null.
        /// </summary>
        public CreateStockDraftEntriesResult()
        {
            References = new List<StockDraftEntryReference>();
        }

        public int? BookingRequisitionId { get; set; }
        public bool IsBookAttemptPerformed { get; set; }
        public IList<StockDraftEntryReference> References { get; set; }
    }
}
