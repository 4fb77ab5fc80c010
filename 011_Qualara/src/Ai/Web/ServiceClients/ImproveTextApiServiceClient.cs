/*
 * Asks a remote API to improve a piece of text, either awaitably or blocking. The command goes
 * through the inherited sender, and the reply is read as Response<ImproveTextResult>.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Ai.Web.ServiceClients
{
    internal class ImproveTextApiServiceClient : WebClient<IImproveTextApiServiceAsyncClient>,
        IImproveTextApiServiceAsyncClient, IImproveTextApiServiceClient
    {
        public ImproveTextApiServiceClient(WebClientConfiguration config,
            ILog<ImproveTextApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IImproveTextApiServiceAsyncClient Service => this;

        /// <summary>
        /// Improves the provided text.
        /// </summary>
        public Task<Response<ImproveTextResult>> ImproveTextAsync(ImproveTextCommand command)
        {
            // The controller and action segments are both "improveText", so the route repeats that
            // name after "ai".
            var task = _httpSender.PostAsync<Response<ImproveTextResult>>(command, "ai", "improveText", "improveText");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Improves the provided text.
        /// </summary>
        public Response<ImproveTextResult> ImproveText(ImproveTextCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ImproveTextResult>>(command, "ai", "improveText", "improveText");
            }
            catch (Exception e)
            {
                // Failures are logged as warnings only in this blocking form, then rethrown
                // unchanged.
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
