/*
 * Typed client for the single inventoryDataExistence endpoint, exposed as an async method that
 * returns the IHttpSender task and a sync method that logs failures before rethrowing. Both send
 * the request with identical route segments and expect a Response-wrapped list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class InventoryDataExistenceApiServiceClient : WebClient<IInventoryDataExistenceApiServiceAsyncClient>, IInventoryDataExistenceApiServiceAsyncClient, IInventoryDataExistenceApiServiceClient
    {
        public InventoryDataExistenceApiServiceClient(WebClientConfiguration config, ILog<InventoryDataExistenceApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        public override IInventoryDataExistenceApiServiceAsyncClient Service => this;

        /// <summary>
        /// The result is a List of InventoryDataExistenceResult inside Response; an empty list and
        /// a failed response are both passed on unchanged.
        /// </summary>
        public System.Threading.Tasks.Task<Response<System.Collections.Generic.List<InventoryDataExistenceResult>>> CheckInventoryDataExistenceAsync(CheckInventoryDataExistenceRequest request)
        {
			var result = _httpSender.PostAsync<Response<System.Collections.Generic.List<InventoryDataExistenceResult>>>(request, new[] { "inventory", "inventoryDataExistence", "checkInventoryDataExistence" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<System.Collections.Generic.List<InventoryDataExistenceResult>> CheckInventoryDataExistence(CheckInventoryDataExistenceRequest request)
        {
			try
			{
				return _httpSender.Post<Response<System.Collections.Generic.List<InventoryDataExistenceResult>>>(request, new[] { "inventory", "inventoryDataExistence", "checkInventoryDataExistence" });
			}
			catch (System.Exception e)
			{
				// Warning log of the full exception text, then a bare rethrow that keeps the
				// original stack trace.
				_log.Warn(e.ToString());
				throw;
			}
		}
    }
}
