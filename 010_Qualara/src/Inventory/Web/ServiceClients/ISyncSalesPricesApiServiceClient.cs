/*
 * Declares the sales price sync client contracts. The synchronous interface has two operations:
 * enqueueing a sync, and reading one page of sync requisitions. The async interface extends it
 * with Task-wrapped twins of both operations, so implementing the async interface means
 * implementing all four methods. The enqueue call returns Response<Unit>, so its Response is the
 * only result.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface ISyncSalesPricesApiServiceAsyncClient : ISyncSalesPricesApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> EnqueueSyncSalesPricesAsync(EnqueueSyncSalesPricesCommand command);

    [MustUseReturnValue]
    Task<Response<SyncSalesPricesRequisitionPageResult>> GetSyncSalesPricesRequisitionPageAsync(GetSyncSalesPricesRequisitionPageRequest request);
}

public interface ISyncSalesPricesApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> EnqueueSyncSalesPrices(EnqueueSyncSalesPricesCommand command);

    [MustUseReturnValue]
    Response<SyncSalesPricesRequisitionPageResult> GetSyncSalesPricesRequisitionPage(GetSyncSalesPricesRequisitionPageRequest request);
}
