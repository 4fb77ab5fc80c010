/*
 * Wraps the product-reference-info page query as an awaitable call and a blocking call, both
 * posting the request to the same inventory route and expecting a Response of
 * ProductReferenceInfoPageResult; the blocking form writes any exception as a warning before
 * rethrowing it.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class ProductReferenceInfoApiServiceClient : WebClient<IProductReferenceInfoApiServiceAsyncClient>, IProductReferenceInfoApiServiceAsyncClient, IProductReferenceInfoApiServiceClient
    {
        public ProductReferenceInfoApiServiceClient(WebClientConfiguration config, ILog<ProductReferenceInfoApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this because the class is its own async client.
        /// </summary>
        public override IProductReferenceInfoApiServiceAsyncClient Service => this;

        public Task<Response<ProductReferenceInfoPageResult>> GetProductReferenceInfoPageAsync(GetProductReferenceInfoPageRequest request)
        {
            var t = _httpSender.PostAsync<Response<ProductReferenceInfoPageResult>>(request, ["inventory", "productReferenceInfo", "getProductReferenceInfoPage"]);
            t.ConfigureAwait(false);

            return t;
        }

        /// <summary>
        /// Keep the route and response type identical to GetProductReferenceInfoPageAsync so both
        /// forms reach one server operation.
        /// </summary>
        public Response<ProductReferenceInfoPageResult> GetProductReferenceInfoPage(GetProductReferenceInfoPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ProductReferenceInfoPageResult>>(request, ["inventory", "productReferenceInfo", "getProductReferenceInfoPage"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
