/*
 * Holds one page of inventory entries with an optional total count, under the shared page-result
 * contract.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryEntryInfoPageResult : IPageResult<InventoryEntryInfo>
    {
        public InventoryEntryInfoPageResult()
        {
            // Entries is never null on a freshly created result.
            Entries = new List<InventoryEntryInfo>();
        }

        public IList<InventoryEntryInfo> Entries { get; set; }
        public int? OverallEntryCount { get; set; }
    }
}
