/*
 * Declares the blocking Woo sync calls, each returning its payload wrapped in Response. Four calls
 * read data: product sync info, a page of sales-order callbacks, a page of sync operations, and
 * the progress of one operation. The other seven are commands that start syncs, sync a product,
 * register webhooks, or reimport or retry sales orders.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients
{
    public interface IWooSyncApiServiceClient
    {
        [MustUseReturnValue]
        Response<WooSyncProductInfo> GetProductSyncInfo(GetProductSyncInfoRequest request);

        [MustUseReturnValue]
        Response<WooSalesOrderCallbackPageResult> GetSalesOrderCallbackPage(GetSalesOrderCallbackPageRequest request);

        [MustUseReturnValue]
        Response<WooSyncOperationPageResult> GetWooSyncOperationPage(GetWooSyncOperationPageRequest request);

        [MustUseReturnValue]
        Response<WooSyncOperationProgressResult> GetWooSyncOperationProgress(GetWooSyncOperationProgressRequest request);

        [MustUseReturnValue]
        Response<RegisterWebhooksResult> RegisterWebhooks(RegisterWebhooksCommand command);

        /// <summary>
        /// ReimportWooSalesOrders returns Unit, while RetryFailedSalesOrderFlow returns its own
        /// result type, so only the retry gives the caller a payload to inspect.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> ReimportWooSalesOrders(ReimportWooSalesOrdersCommand command);

        [MustUseReturnValue]
        Response<RetryFailedSalesOrderFlowResult> RetryFailedSalesOrderFlow(RetryFailedSalesOrderFlowCommand command);

        [MustUseReturnValue]
        Response<Unit> StartWooOrdersSync(StartWooOrdersSyncCommand command);

        [MustUseReturnValue]
        Response<Unit> StartWooProductsStockSync(StartWooProductsStockSyncCommand command);

        [MustUseReturnValue]
        Response<StartWooSyncResult> StartWooSync(StartWooSyncCommand command);

        [MustUseReturnValue]
        Response<WooProductSyncResult> SyncProduct(SyncProductCommand command);
    }
}
