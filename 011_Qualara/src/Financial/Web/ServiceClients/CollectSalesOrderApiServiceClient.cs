/*
 * Sends sales order collection and rejection commands over HTTP to the financial service, each in
 * a blocking and a task-returning form. Both forms of an operation pass the command to the
 * inherited _httpSender with the same three route values, so they reach the same endpoint; only
 * the blocking forms log failures.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using System.Threading.Tasks;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;

    internal class CollectSalesOrderApiServiceClient : WebClient<ICollectSalesOrderApiServiceAsyncClient>, ICollectSalesOrderApiServiceAsyncClient, ICollectSalesOrderApiServiceClient
    {
        /// <summary>
        /// All three arguments go straight to the base class, which supplies the _httpSender and
        /// _log fields used below.
        /// </summary>
        public CollectSalesOrderApiServiceClient(WebClientConfiguration config, ILog<CollectSalesOrderApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// Returns this instance, so the base class's Service property exposes these same methods.
        /// </summary>
        public override ICollectSalesOrderApiServiceAsyncClient Service => this;

        public Task<Response<CollectSalesOrderResult>> CollectSalesOrderAsync(CollectSalesOrderCommand command)
        {
            // The third route value names the operation; the rejection calls differ only there and
            // in result type.
            var result = _httpSender.PostAsync<Response<CollectSalesOrderResult>>(command, "financial", "collectSalesOrder", "collectSalesOrder");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<CollectSalesOrderResult> CollectSalesOrder(CollectSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CollectSalesOrderResult>>(command, "financial", "collectSalesOrder", "collectSalesOrder");
            }
            catch (Exception ex)
            {
                // Logs the full exception text as a warning, then the bare throw rethrows it with
                // its original stack trace.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        // ── RejectSalesOrderCollection ──────────────────────────────

        /// <summary>Rejects a sales order collection.</summary>
        public Task<Response<RejectSalesOrderCollectionResult>> RejectSalesOrderCollectionAsync(
            RejectSalesOrderCollectionCommand command)
        {
            var result = _httpSender.PostAsync<Response<RejectSalesOrderCollectionResult>>(
                command, "financial", "collectSalesOrder", "rejectSalesOrderCollection");

            result.ConfigureAwait(false);
            return result;
        }

        public Response<RejectSalesOrderCollectionResult> RejectSalesOrderCollection(
            RejectSalesOrderCollectionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RejectSalesOrderCollectionResult>>(
                    command, "financial", "collectSalesOrder", "rejectSalesOrderCollection");
            }
            catch (Exception ex)
            {
                // The same log-and-rethrow as in CollectSalesOrder; the async form adds no
                // logging.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
