/*
 * Paged request for stock consumption recalculation operations. It carries only the paging fields,
 * with no filters and no sort list, and Count and Offset are required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a page of RecalculateStockConsumptionOperations.
public class GetRecalculateStockConsumptionOperationPageRequest :
    IRequest,
    IPolymorphicModel,
    IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
}
