/*
 * Typed client for the inventory costPriceRecalculation endpoints, with an async and a sync method
 * for each operation. Both call the shared IHttpSender with the same route segments; the async one
 * returns the sender's task directly, while the sync one logs a failure at warning level and
 * rethrows it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// One object implements both client interfaces, and the Service property hands back this
    /// object for the async one.
    /// </summary>
    internal class CostPriceRecalculationApiServiceClient : WebClient<ICostPriceRecalculationApiServiceAsyncClient>, ICostPriceRecalculationApiServiceAsyncClient, ICostPriceRecalculationApiServiceClient
    {
        public CostPriceRecalculationApiServiceClient(WebClientConfiguration config, ILog<CostPriceRecalculationApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        public override ICostPriceRecalculationApiServiceAsyncClient Service => this;

        /// <summary>
        /// The enqueue call returns Response of Unit, so the caller gets the wrapper and nothing
        /// from any recalculation itself.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> EnqueueCostPriceRecalculationForCategoryAsync(EnqueueCostPriceRecalculationForCategoryCommand command)
        {
			var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "inventory", "costPriceRecalculation", "enqueueCostPriceRecalculationForCategory" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<Unit> EnqueueCostPriceRecalculationForCategory(EnqueueCostPriceRecalculationForCategoryCommand command)
        {
			try
			{
				return _httpSender.Post<Response<Unit>>(command, new[] { "inventory", "costPriceRecalculation", "enqueueCostPriceRecalculationForCategory" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// Fetching the calculation context is a read, but it still goes through PostAsync with a
        /// request object.
        /// </summary>
        public System.Threading.Tasks.Task<Response<GetProductCostPriceCalculationContextResult>> GetProductCostPriceCalculationContextAsync(GetProductCostPriceCalculationContextRequest request)
        {
			var result = _httpSender.PostAsync<Response<GetProductCostPriceCalculationContextResult>>(request, new[] { "inventory", "costPriceRecalculation", "getProductCostPriceCalculationContext" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<GetProductCostPriceCalculationContextResult> GetProductCostPriceCalculationContext(GetProductCostPriceCalculationContextRequest request)
        {
			try
			{
				return _httpSender.Post<Response<GetProductCostPriceCalculationContextResult>>(request, new[] { "inventory", "costPriceRecalculation", "getProductCostPriceCalculationContext" });
			}
			catch (System.Exception e)
			{
				// Logs ToString so the stack trace is kept, then rethrows the same exception.
				_log.Warn(e.ToString());
				throw;
			}
		}
    }
}
