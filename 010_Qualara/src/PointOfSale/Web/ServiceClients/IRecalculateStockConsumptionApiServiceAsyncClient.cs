/*
 * Adds task-returning forms of the stock consumption recalculation operations to the inherited
 * blocking contract: starting and cancelling a recalculation, fetching an operation or its model,
 * and reading entry and operation pages. Implementers supply both forms of each member.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IRecalculateStockConsumptionApiServiceAsyncClient : IRecalculateStockConsumptionApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CancelRecalculateStockConsumptionResultCode>> CancelRecalculateStockConsumptionAsync(CancelRecalculateStockConsumptionCommand command);

    [MustUseReturnValue]
    Task<Response<RecalculateStockConsumptionEntryPageResult>> GetRecalculateStockConsumptionEntryPageAsync(GetRecalculateStockConsumptionEntryPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<RecalculateStockConsumptionOperation>>> GetRecalculateStockConsumptionOperationAsync(GetRecalculateStockConsumptionOperationRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<RecalculateStockConsumptionOperationModel>>> GetRecalculateStockConsumptionOperationModelAsync(GetRecalculateStockConsumptionOperationModelRequest request);

    [MustUseReturnValue]
    Task<Response<RecalculateStockConsumptionOperationPageResult>> GetRecalculateStockConsumptionOperationPageAsync(GetRecalculateStockConsumptionOperationPageRequest request);

    /// <summary>
    /// Starting a recalculation yields an int in the Response rather than Unit.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<int>> StartRecalculateStockConsumptionAsync(StartRecalculateStockConsumptionCommand command);
}
