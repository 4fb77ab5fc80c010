/*
 * Typed HTTP client for the single isInventoryIdentifierUnique operation: both methods POST the
 * request through the inherited IHttpSender under "inventory", "inventoryIdentifier" and the
 * operation name, and return a Response<bool>. The Async method returns the sender's task
 * unawaited, while the blocking one logs any exception at warning level and rethrows it.
 */
using System;
using System.Net;
using System.Threading.Tasks;

using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class InventoryIdentifierApiServiceClient : WebClient<IInventoryIdentifierApiServiceAsyncClient>, IInventoryIdentifierApiServiceAsyncClient, IInventoryIdentifierApiServiceClient
    {
        public InventoryIdentifierApiServiceClient(WebClientConfiguration config, ILog<InventoryIdentifierApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        public override IInventoryIdentifierApiServiceAsyncClient Service => this;

        public Task<Response<bool>> IsInventoryIdentifierUniqueAsync(IsInventoryIdentifierUniqueRequest request)
        {
            var t = _httpSender.PostAsync<Response<bool>>(request, "inventory", "inventoryIdentifier", "isInventoryIdentifierUnique");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<bool> IsInventoryIdentifierUnique(IsInventoryIdentifierUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "inventory", "inventoryIdentifier", "isInventoryIdentifierUnique");
            }
            catch (Exception ex)
            {
                // The bare throw after the warning hands the caller the original exception with
                // its stack trace intact.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
