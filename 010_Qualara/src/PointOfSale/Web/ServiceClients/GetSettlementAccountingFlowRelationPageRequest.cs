using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a page of settlement accounting flow relations with a total search-pattern-matching entry count.
public class GetSettlementAccountingFlowRelationPageRequest :
    IRequest,
    IPolymorphicModel,
    IGetEntryPageRequestBase
{
    /// <summary>
    /// Paging values; settlement ids are an Optional filter.
    /// </summary>
    public required int Count { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    public required int Offset { get; set; }

    public ApiContract.Optional<IList<int>> SettlementIds { get; set; }

    /// <summary>
    /// Starts empty, so the sort list is never null unless a caller sets it so.
    /// </summary>
    public IList<SettlementAccountingFlowRelationSortInfo> SortInfo { get; set; } = [];
    /* DO NOT add ToString! */
}
