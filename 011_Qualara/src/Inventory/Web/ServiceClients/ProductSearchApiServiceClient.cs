using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;


namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// ProductSearch web service client.
    /// </summary>
    internal class ProductSearchApiServiceClient :
        WebClient<IProductSearchApiServiceAsyncClient>,
        IProductSearchApiServiceAsyncClient, IProductSearchApiServiceClient
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductSearchApiServiceClient" /> class.
        /// </summary>
        /// <param name="config">The WebClientConfiguration contains the configuration for this Web client.</param>
        /// <param name="log">The log.</param>
        /// <param name="httpSender">The HttpSender.</param>
        public ProductSearchApiServiceClient(WebClientConfiguration config, ILog<ProductSearchApiServiceClient> log,
            IHttpSender httpSender) :
            base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service returns this instance, so the async and sync interfaces share one object and one
        /// sender.
        /// </summary>
        public override IProductSearchApiServiceAsyncClient Service => this;


        #region Public methods (async & sync)

        /// <summary>
        /// Check if the FulltextCatalog population status is idle.
        /// </summary>
        /// <param name="request">The api request.</param>
        public Task<Response<bool>> CheckFulltextCatalogPopulationStatusIdleAsync(
            CheckFulltextCatalogPopulationStatusIdleRequest request)
        {
            // Response<bool> wraps the answer; the async form neither catches nor logs failures,
            // which surface through the task instead.
            return _httpSender.PostAsync<Response<bool>>(request, "inventory",
                "productSearch", "checkFulltextCatalogPopulationStatusIdle");
        }

        /// <summary>
        /// Check if the FulltextCatalog population status is idle.
        /// </summary>
        /// <param name="request">The api request.</param>
        public Response<bool> CheckFulltextCatalogPopulationStatusIdle(
            CheckFulltextCatalogPopulationStatusIdleRequest request)
        {
            // The sync check logs the full exception text as a warning and rethrows, so a failed
            // call never shows up as a false result.
            try
            {
                return _httpSender.Post<Response<bool>>(request, "inventory",
                    "productSearch", "checkFulltextCatalogPopulationStatusIdle");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Check if pending update product search requisitions exists.
        /// </summary>
        /// <param name="request">The api request.</param>
        public Task<Response<bool>> CheckPendingUpdateProductSearchRequisitionsExistsAsync(
            CheckPendingUpdateProductSearchRequisitionsExistsRequest request)
        {
            // The route is
            // inventory/productSearch/checkPendingUpdateProductSearchRequisitionsExists, sent as a
            // POST with the request as body.
            return _httpSender.PostAsync<Response<bool>>(request, "inventory",
                "productSearch", "checkPendingUpdateProductSearchRequisitionsExists");
        }

        /// <summary>
        /// Check if pending update product search requisitions exists.
        /// </summary>
        /// <param name="request">The api request.</param>
        public Response<bool> CheckPendingUpdateProductSearchRequisitionsExists(
            CheckPendingUpdateProductSearchRequisitionsExistsRequest request)
        {
            try
            {
                // Both forms must name the same action, or the async and sync answers would come
                // from different endpoints.
                return _httpSender.Post<Response<bool>>(request, "inventory",
                    "productSearch", "checkPendingUpdateProductSearchRequisitionsExists");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion
    }
}
