/*
 * Sends Anthropic model pricing updates to a remote API over HTTP, in an awaitable and a blocking
 * form. Both post the command through the inherited sender to "ai", "anthropicModelPricing",
 * "updateAnthropicModelPricing". They return Response<Unit>, which holds no result value beyond
 * the envelope.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Ai.Web.ServiceClients
{
    internal class AnthropicModelPricingApiServiceClient : WebClient<IAnthropicModelPricingApiServiceAsyncClient>,
        IAnthropicModelPricingApiServiceAsyncClient, IAnthropicModelPricingApiServiceClient
    {
        public AnthropicModelPricingApiServiceClient(WebClientConfiguration config,
            ILog<AnthropicModelPricingApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IAnthropicModelPricingApiServiceAsyncClient Service => this;

        /// <summary>
        /// Updates pricing for an Anthropic model.
        /// </summary>
        public Task<Response<Unit>> UpdateAnthropicModelPricingAsync(UpdateAnthropicModelPricingCommand command)
        {
            // The task comes straight from the sender, so no logging happens for failures on this
            // path.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "ai", "anthropicModelPricing", "updateAnthropicModelPricing");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Updates pricing for an Anthropic model.
        /// </summary>
        public Response<Unit> UpdateAnthropicModelPricing(UpdateAnthropicModelPricingCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "ai", "anthropicModelPricing", "updateAnthropicModelPricing");
            }
            catch (Exception e)
            {
                // The warning holds the whole exception text. The bare throw then rethrows it with
                // the original stack intact.
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
