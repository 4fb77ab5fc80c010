/*
 * Sends financial product requests through the injected HTTP sender and offers each of two
 * operations as both an awaitable call and a blocking call. The constructor only passes
 * configuration, log and sender to the base client, whose fields the methods then use. Both forms
 * of an operation post the request with the same three strings and the same response type. They
 * differ only in waiting and in error handling: the blocking form logs a warning before
 * rethrowing, and the async form returns the task untouched.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Service client for calling financial product endpoints.
    /// </summary>
    internal class FinancialProductApiServiceClient : WebClient<IFinancialProductApiServiceAsyncClient>,
                                                      IFinancialProductApiServiceAsyncClient,
                                                      IFinancialProductApiServiceClient
    {
        public FinancialProductApiServiceClient(WebClientConfiguration config, ILog<FinancialProductApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this same instance typed as the async interface, so code that reaches the client
        /// through the base type's Service calls the async methods below.
        /// </summary>
        public override IFinancialProductApiServiceAsyncClient Service => this;

        public Task<Response<FinancialProductUsagesResult>> GetFinancialProductUsagesAsync(GetFinancialProductUsagesRequest request)
        {
            // The sender's task is returned without being awaited, so any failure surfaces where
            // the caller awaits it and nothing is logged here.
            var task = _httpSender.PostAsync<Response<FinancialProductUsagesResult>>(request, "financial", "financialProduct", "getFinancialProductUsages");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<FinancialProductUsagesResult> GetFinancialProductUsages(GetFinancialProductUsagesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<FinancialProductUsagesResult>>(request, "financial", "financialProduct", "getFinancialProductUsages");
            }
            catch (Exception ex)
            {
                // ToString puts the exception type, message and stack trace into the warning, and
                // the bare throw rethrows the same exception with its original stack.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<IList<KeyedResult<int, ProductUpcomingDeliveryInfo>>>> GetProductUpcomingDeliveryInfosAsync(GetProductUpcomingDeliveryInfosRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, ProductUpcomingDeliveryInfo>>>>(request, "financial", "financialProduct", "getProductUpcomingDeliveryInfos");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<KeyedResult<int, ProductUpcomingDeliveryInfo>>> GetProductUpcomingDeliveryInfos(GetProductUpcomingDeliveryInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, ProductUpcomingDeliveryInfo>>>>(request, "financial", "financialProduct", "getProductUpcomingDeliveryInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
