/*
 * Page of aggregated inventory entries. The constructor starts Entries as an empty list, and
 * OverallEntryCount is nullable, so a page may carry no total.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class AggregatedInventoryEntryPagedResult : IPageResult<AggregatedInventoryEntryInfo>
{
    public IList<AggregatedInventoryEntryInfo> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public AggregatedInventoryEntryPagedResult()
    {
        Entries = new List<AggregatedInventoryEntryInfo>();
    }
}
