/*
 * Wraps the product-usage query as a task-returning call and a blocking call, both posting the
 * request to pos / posProduct / getPosProductUsages via the sender inherited from WebClient.
 * Service hands the base class this same instance.
 */
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    internal class PosProductApiServiceClient: WebClient<IPosProductApiServiceAsyncClient>, IPosProductApiServiceAsyncClient, IPosProductApiServiceClient
    {
		public PosProductApiServiceClient(WebClientConfiguration config, ILog<PosProductApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
        {
        }

        public override IPosProductApiServiceAsyncClient Service => this;

        /// <summary>
        /// Получить сведения о движениях товара
        /// </summary>
        public Task<Response<PosProductUsagesResult>> GetPosProductUsagesAsync(GetPosProductUsagesRequest request)
        {
			var _response = _httpSender.PostAsync<Response<PosProductUsagesResult>>(request, "pos", "posProduct", "getPosProductUsages");
			_response.ConfigureAwait(false);
			return _response;
        }

		/// <summary>
		/// Получить сведения о движениях товара
		/// </summary>
		public Response<PosProductUsagesResult> GetPosProductUsages(GetPosProductUsagesRequest request)
        {
			try {
				// Any exception is logged at warning level and rethrown unchanged. A Response that
				// comes back normally is returned without inspection.
				return _httpSender.Post<Response<PosProductUsagesResult>>(request, "pos", "posProduct", "getPosProductUsages");
			}
			catch(Exception ex)  {
				_log.Warn(ex.ToString());
				throw;
			}
		}
    }
}
