/*
 * Sends the command that sets a default supplier on test products to a remote endpoint through the
 * shared HTTP sender, as an awaitable call and a blocking call. Both use the same route strings
 * and return a Response<Unit>, which carries status but no result value. Service returns this
 * instance, so the base client's Service and this object are the same.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class InventoryTestDataApiServiceClient : WebClient<IInventoryTestDataApiServiceAsyncClient>, IInventoryTestDataApiServiceAsyncClient, IInventoryTestDataApiServiceClient
    {
        public InventoryTestDataApiServiceClient(WebClientConfiguration config, ILog<InventoryTestDataApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        public override IInventoryTestDataApiServiceAsyncClient Service { get { return this; } }

        public Task<Response<Unit>> SetDefaultSupplerForTestProductsAsync(SetDefaultSupplerForTestProductsCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "inventoryTestData", "setDefaultSupplerForTestProducts");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> SetDefaultSupplerForTestProducts(SetDefaultSupplerForTestProductsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "inventoryTestData", "setDefaultSupplerForTestProducts");
            }
            catch (Exception ex)
            {
                // ex.ToString() records the exception type, message and stack trace. The bare
                // throw then rethrows the original exception with its stack intact.
                _log.Warn(ex.ToString());
                throw;
            }
		}
    }
}
