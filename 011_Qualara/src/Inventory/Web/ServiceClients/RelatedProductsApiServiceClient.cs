/*
 * Sends the related-products query to a remote service through the inherited IHttpSender, under
 * the route segments "inventory", "relatedProducts" and "getInventoryItemsRelatedProducts". It
 * offers an async form that returns the sender's task directly and a blocking form that logs any
 * exception as a warning before rethrowing it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Implements both the async and the blocking client interfaces, and its Service property
    /// returns this same instance.
    /// </summary>
    internal class RelatedProductsApiServiceClient : WebClient<IRelatedProductsApiServiceAsyncClient>, IRelatedProductsApiServiceAsyncClient, IRelatedProductsApiServiceClient
    {
        public RelatedProductsApiServiceClient(WebClientConfiguration config, ILog<RelatedProductsApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        public override IRelatedProductsApiServiceAsyncClient Service { get { return this; } }

        /// <summary>
        /// Each entry pairs a StockItem key with its InventoryItemRelatedProductsModel. Results map
        /// back to the item that was asked about rather than relying on list position.
        /// </summary>
        public Task<Response<List<KeyedResult<StockItem, InventoryItemRelatedProductsModel>>>> GetInventoryItemsRelatedProductsAsync(GetInventoryItemsRelatedProductsRequest request)
        {
            var response = _httpSender.PostAsync<Response<List<KeyedResult<StockItem, InventoryItemRelatedProductsModel>>>>(request, "inventory", "relatedProducts", "getInventoryItemsRelatedProducts");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<List<KeyedResult<StockItem, InventoryItemRelatedProductsModel>>> GetInventoryItemsRelatedProducts(GetInventoryItemsRelatedProductsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<StockItem, InventoryItemRelatedProductsModel>>>>(request, "inventory", "relatedProducts", "getInventoryItemsRelatedProducts");
            }
            catch (System.Exception ex)
            {
                // The exception is logged in full, and the bare throw below passes it on with its
                // stack trace intact.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
