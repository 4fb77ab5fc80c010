/*
 * Fetches billed AI amounts from a remote API over HTTP, as an awaitable call or a blocking one.
 * Both post the request to "ai", "aiUsage", "getAiBilledAmounts" through the inherited sender and
 * read the reply as Response<AiBilledAmounts>.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Ai.Web.ServiceClients
{
    internal class AiUsageApiServiceClient : WebClient<IAiUsageApiServiceAsyncClient>,
        IAiUsageApiServiceAsyncClient, IAiUsageApiServiceClient
    {
        public AiUsageApiServiceClient(WebClientConfiguration config,
            ILog<AiUsageApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IAiUsageApiServiceAsyncClient Service => this;

        /// <summary>
        /// Gets the AI billed amounts.
        /// </summary>
        public Task<Response<AiBilledAmounts>> GetAiBilledAmountsAsync(GetAiBilledAmountsRequest request)
        {
            // Errors are not caught here; they travel inside the returned task to whoever awaits
            // it.
            var task = _httpSender.PostAsync<Response<AiBilledAmounts>>(request, "ai", "aiUsage", "getAiBilledAmounts");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets the AI billed amounts.
        /// </summary>
        public Response<AiBilledAmounts> GetAiBilledAmounts(GetAiBilledAmountsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<AiBilledAmounts>>(request, "ai", "aiUsage", "getAiBilledAmounts");
            }
            catch (Exception e)
            {
                // Only this blocking form writes the exception to the log, as a warning, before
                // rethrowing it unchanged.
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
