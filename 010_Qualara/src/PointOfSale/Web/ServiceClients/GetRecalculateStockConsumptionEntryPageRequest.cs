/*
 * Paged request for stock consumption recalculation entries, optionally filtered by entity type
 * names, operation ids and result codes.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a page of RecalculateStockConsumptionEntires.
public class GetRecalculateStockConsumptionEntryPageRequest :
    IRequest,
    IPolymorphicModel,
    IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    /// <summary>
    /// These filters are concrete List types, so an IList or an array must be converted before it
    /// is assigned.
    /// </summary>
    public ApiContract.Optional<List<string>> EntityTypes { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
    public ApiContract.Optional<List<int>> OperationIds { get; set; }
    public ApiContract.Optional<List<RecalculateStockConsumptionResultCode>> ResultCodes { get; set; }
}
