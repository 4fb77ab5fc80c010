/*
 * Paged request for sales that are return items, optionally narrowed by original sale ids and by
 * sale states.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a pageable list of sales representing "return items".
public class GetSaleReturnItemsPageRequest :
    IRequest,
    IPolymorphicModel,
    IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
    /// <summary>
    /// Both filters are concrete List types, not IList.
    /// </summary>
    public ApiContract.Optional<List<int>> OriginalSaleIds { get; set; }
    public ApiContract.Optional<List<SaleState>> SaleStates { get; set; }
}
