/*
 * Lets inventory code queue a sales-price sync on a remote service and read back pages of the
 * resulting requisitions, each in an awaitable form and a blocking form. Every method posts its
 * command or request through the injected IHttpSender to a route under the same first two strings
 * and returns the server's Response wrapper. Enqueueing returns Response<Unit>, which carries no
 * payload and so gives no handle to the queued work. The requisition page methods are the only
 * read-side calls in this class.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class SyncSalesPricesApiServiceClient : WebClient<ISyncSalesPricesApiServiceAsyncClient>, ISyncSalesPricesApiServiceAsyncClient, ISyncSalesPricesApiServiceClient
    {
        public SyncSalesPricesApiServiceClient(WebClientConfiguration config, ILog<SyncSalesPricesApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        public override ISyncSalesPricesApiServiceAsyncClient Service { get { return this; } }

        public Task<Response<Unit>> EnqueueSyncSalesPricesAsync(EnqueueSyncSalesPricesCommand command)
        {
            // There is no catch here, so a failed post reaches the caller unlogged through the
            // task or the call itself, unlike the blocking version.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "syncSalesPrices", "enqueueSyncSalesPrices");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> EnqueueSyncSalesPrices(EnqueueSyncSalesPricesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "syncSalesPrices", "enqueueSyncSalesPrices");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
		}

        public Task<Response<SyncSalesPricesRequisitionPageResult>> GetSyncSalesPricesRequisitionPageAsync(GetSyncSalesPricesRequisitionPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<SyncSalesPricesRequisitionPageResult>>(request, "inventory", "syncSalesPrices", "getSyncSalesPricesRequisitionPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<SyncSalesPricesRequisitionPageResult> GetSyncSalesPricesRequisitionPage(GetSyncSalesPricesRequisitionPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<SyncSalesPricesRequisitionPageResult>>(request, "inventory", "syncSalesPrices", "getSyncSalesPricesRequisitionPage");
            }
            catch (Exception ex)
            {
                // Logs the full exception text at warning level, then rethrows it unchanged for
                // the caller to handle.
                _log.Warn(ex.ToString());
                throw;
            }
		}
    }
}
