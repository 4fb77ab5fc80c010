/*
 * Declares Task-returning Woo sync calls that start syncs, sync one product, register webhooks,
 * and reimport or retry sales orders. Other calls read product sync info, sales-order callback
 * pages, sync operation pages and the progress of one operation. It inherits
 * IWooSyncApiServiceClient, so implementers must provide all eleven blocking calls as well. Each
 * call pairs with a blocking call of the same name without the Async suffix, taking the same
 * argument type.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.WebShop.Web.ServiceClients
{
    public interface IWooSyncApiServiceAsyncClient : IWooSyncApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<WooSyncProductInfo>> GetProductSyncInfoAsync(GetProductSyncInfoRequest request);

        [MustUseReturnValue]
        Task<Response<WooSalesOrderCallbackPageResult>> GetSalesOrderCallbackPageAsync(GetSalesOrderCallbackPageRequest request);

        [MustUseReturnValue]
        Task<Response<WooSyncOperationPageResult>> GetWooSyncOperationPageAsync(GetWooSyncOperationPageRequest request);

        [MustUseReturnValue]
        Task<Response<WooSyncOperationProgressResult>> GetWooSyncOperationProgressAsync(GetWooSyncOperationProgressRequest request);

        [MustUseReturnValue]
        Task<Response<RegisterWebhooksResult>> RegisterWebhooksAsync(RegisterWebhooksCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> ReimportWooSalesOrdersAsync(ReimportWooSalesOrdersCommand command);

        [MustUseReturnValue]
        Task<Response<RetryFailedSalesOrderFlowResult>> RetryFailedSalesOrderFlowAsync(RetryFailedSalesOrderFlowCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> StartWooOrdersSyncAsync(StartWooOrdersSyncCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> StartWooProductsStockSyncAsync(StartWooProductsStockSyncCommand command);

        /// <summary>
        /// Of the three start calls, only StartWooSync returns a result object; the order and
        /// product-stock starts return Unit.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<StartWooSyncResult>> StartWooSyncAsync(StartWooSyncCommand command);

        [MustUseReturnValue]
        Task<Response<WooProductSyncResult>> SyncProductAsync(SyncProductCommand command);
    }
}
