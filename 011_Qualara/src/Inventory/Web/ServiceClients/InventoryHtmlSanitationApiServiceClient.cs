/*
 * Forwards HTML-check commands to a remote endpoint through the injected HTTP sender, in an
 * awaitable form and a blocking form. Both post the same command with the same three route strings
 * and return the server's Response<XssCheckResult> as is. Only the blocking form catches failures:
 * it logs them at warning level and rethrows them. The class returns itself as its Service object.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class InventoryHtmlSanitationApiServiceClient : WebClient<IInventoryHtmlSanitationApiServiceAsyncClient>, IInventoryHtmlSanitationApiServiceAsyncClient, IInventoryHtmlSanitationApiServiceClient
    {
        public InventoryHtmlSanitationApiServiceClient(WebClientConfiguration config, ILog<InventoryHtmlSanitationApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        public override IInventoryHtmlSanitationApiServiceAsyncClient Service { get { return this; } }

        public Task<Response<XssCheckResult>> CheckHtmlInputAsync(CheckHtmlInputCommand command)
        {
            // There is no try/catch here, so a failure reaches the caller unlogged, either through
            // the task or thrown directly.
            var task = _httpSender.PostAsync<Response<XssCheckResult>>(command, "inventory", "inventoryHtmlSanitation", "checkHtmlInput");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<XssCheckResult> CheckHtmlInput(CheckHtmlInputCommand command)
        {
            try
            {
                return _httpSender.Post<Response<XssCheckResult>>(command, "inventory", "inventoryHtmlSanitation", "checkHtmlInput");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
		}
    }
}
