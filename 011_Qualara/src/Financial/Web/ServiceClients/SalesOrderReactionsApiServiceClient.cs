/*
 * Fetches sales order reaction data for a boolean field change and for a trigger from a remote
 * endpoint. Each request goes through the injected IHttpSender as a POST with the path strings
 * "financial", "salesOrderReactions" and the operation name. Both lookups exist in two forms: an
 * async method that returns the sender's task unchanged, and a synchronous one that logs any
 * exception as a warning before rethrowing it.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class SalesOrderReactionsApiServiceClient : WebClient<ISalesOrderReactionsApiServiceAsyncClient>, ISalesOrderReactionsApiServiceAsyncClient,
        ISalesOrderReactionsApiServiceClient
    {
        public SalesOrderReactionsApiServiceClient(WebClientConfiguration config, ILog<SalesOrderReactionsApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        /// <summary>
        /// Returns this, so the async interface exposed through the WebClient base is this same
        /// object.
        /// </summary>
        public override ISalesOrderReactionsApiServiceAsyncClient Service { get { return this; } }

        public System.Threading.Tasks.Task<Response<SalesOrderReactionOnBooleanFieldChange>> GetSalesOrderReactionOnBooleanFieldChangeAsync(GetSalesOrderReactionOnBooleanFieldChangeRequest request)
        {

            // The response carries SalesOrderReactionOnBooleanFieldChange directly, not inside a
            // GetResult wrapper as the item state client does for its single-item read.
            var task = _httpSender.PostAsync<Response<SalesOrderReactionOnBooleanFieldChange>>(request, "financial", "salesOrderReactions", "getSalesOrderReactionOnBooleanFieldChange");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<SalesOrderReactionOnBooleanFieldChange> GetSalesOrderReactionOnBooleanFieldChange(GetSalesOrderReactionOnBooleanFieldChangeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<SalesOrderReactionOnBooleanFieldChange>>(request, "financial", "salesOrderReactions", "getSalesOrderReactionOnBooleanFieldChange");
            }
            catch (System.Exception ex)
            {
                // Logs the full exception text, then the bare throw rethrows the same exception
                // with its original stack trace, so the caller still handles it.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<SalesOrderReactionOnTrigger>> GetSalesOrderReactionOnTriggerAsync(GetSalesOrderReactionOnTriggerRequest request)
        {

            var task = _httpSender.PostAsync<Response<SalesOrderReactionOnTrigger>>(request, "financial", "salesOrderReactions", "getSalesOrderReactionOnTrigger");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<SalesOrderReactionOnTrigger> GetSalesOrderReactionOnTrigger(GetSalesOrderReactionOnTriggerRequest request)
        {
            try
            {
                return _httpSender.Post<Response<SalesOrderReactionOnTrigger>>(request, "financial", "salesOrderReactions", "getSalesOrderReactionOnTrigger");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

    }
}
