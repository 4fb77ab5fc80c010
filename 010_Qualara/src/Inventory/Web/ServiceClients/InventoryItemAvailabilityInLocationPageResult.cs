/*
 * Holds one page of per-location availability rows with an optional overall count, built the same
 * way as the entry page result.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryItemAvailabilityInLocationPageResult : IPageResult<InventoryItemAvailabilityInLocationViewEntry>
    {
        public InventoryItemAvailabilityInLocationPageResult()
        {
            // A new instance starts with an empty list, not null.
            Entries = new List<InventoryItemAvailabilityInLocationViewEntry>();
        }

        public IList<InventoryItemAvailabilityInLocationViewEntry> Entries { get; set; }
        public int? OverallEntryCount { get; set; }
    }
}
