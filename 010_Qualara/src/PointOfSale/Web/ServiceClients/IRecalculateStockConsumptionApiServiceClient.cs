/*
 * Declares the blocking contract for recalculating stock consumption, from starting and cancelling
 * a run to reading single operations and paged entry and operation lists, with each member
 * returning its data in a Response and marked MustUseReturnValue. The async client interface
 * inherits these members.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IRecalculateStockConsumptionApiServiceClient
{
    [MustUseReturnValue]
    Response<CancelRecalculateStockConsumptionResultCode> CancelRecalculateStockConsumption(CancelRecalculateStockConsumptionCommand command);

    [MustUseReturnValue]
    Response<RecalculateStockConsumptionEntryPageResult> GetRecalculateStockConsumptionEntryPage(GetRecalculateStockConsumptionEntryPageRequest request);

    /// <summary>
    /// The operation and operation-model reads wrap their payloads in GetResult, whereas the two
    /// page queries place their page result types directly inside the Response.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<RecalculateStockConsumptionOperation>> GetRecalculateStockConsumptionOperation(GetRecalculateStockConsumptionOperationRequest request);

    [MustUseReturnValue]
    Response<GetResult<RecalculateStockConsumptionOperationModel>> GetRecalculateStockConsumptionOperationModel(GetRecalculateStockConsumptionOperationModelRequest request);

    [MustUseReturnValue]
    Response<RecalculateStockConsumptionOperationPageResult> GetRecalculateStockConsumptionOperationPage(GetRecalculateStockConsumptionOperationPageRequest request);

    [MustUseReturnValue]
    Response<int> StartRecalculateStockConsumption(StartRecalculateStockConsumptionCommand command);
}
