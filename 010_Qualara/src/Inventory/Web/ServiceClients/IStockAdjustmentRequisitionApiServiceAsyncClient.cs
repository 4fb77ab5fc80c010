/*
 * Adds the awaitable form of the single paged stock adjustment requisition query to
 * IStockAdjustmentRequisitionApiServiceClient, returning a Task around the same paged Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IStockAdjustmentRequisitionApiServiceAsyncClient : IStockAdjustmentRequisitionApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<StockAdjustmentRequisitionsPagedResult>> GetStockAdjustmentRequisitionsPageAsync(
        GetStockAdjustmentRequisitionsPageRequest request);
}
