/*
 * Ties an adjustment's unique id to an entry id and an optional source entry id.
 */
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockEntryAdjustmentReference
    {
        public Guid AdjustmentUniqueId { get; set; }

        public int EntryId { get; set; }

        public int? SourceEntryId { get; set; }
    }
}
