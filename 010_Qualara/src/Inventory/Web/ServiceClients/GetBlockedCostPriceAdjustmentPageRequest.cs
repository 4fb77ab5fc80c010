/*
 * Blocked cost price adjustment page request: required Count, Offset and Filter, a nullable
 * overall count flag, and sort keys defaulting to an empty list.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetBlockedCostPriceAdjustmentPageRequest : IRequest, IGetEntryPageRequestBase
{
    public required int Count { get; set; }

    public required BlockedCostPriceAdjustmentFilter Filter { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    public required int Offset { get; set; }

    public IList<BlockedCostPriceAdjustmentSortInfo> SortInfo { get; set; } = [];
}
