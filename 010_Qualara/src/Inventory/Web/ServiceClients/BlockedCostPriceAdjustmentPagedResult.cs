/*
 * Holds one page of blocked adjustments; Entries starts empty rather than null, and the overall
 * count is nullable, so it may be absent.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class BlockedCostPriceAdjustmentPagedResult : IPageResult<BlockedCostPriceAdjustment>
{
    public BlockedCostPriceAdjustmentPagedResult()
    {
        Entries = new List<BlockedCostPriceAdjustment>();
    }

    public IList<BlockedCostPriceAdjustment> Entries { get; set; }

    public int? OverallEntryCount { get; set; }
}
