/*
 * Posts product instance actor relation requests through the injected HTTP sender and exposes one
 * operation as both an awaitable call and a blocking call. The constructor hands configuration,
 * log and sender to the base client, and Service returns this instance as the async interface.
 * Both calls use the same three strings and response type, but only the blocking call logs
 * failures before rethrowing them.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Service client for product/instance/actor relation operations.
    /// </summary>
    internal class ProductInstanceActorRelationApiServiceClient : WebClient<IProductInstanceActorRelationApiServiceAsyncClient>,
                                                                  IProductInstanceActorRelationApiServiceAsyncClient,
                                                                  IProductInstanceActorRelationApiServiceClient
    {
        public ProductInstanceActorRelationApiServiceClient(WebClientConfiguration config, ILog<ProductInstanceActorRelationApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        public override IProductInstanceActorRelationApiServiceAsyncClient Service => this;

        public Task<Response<IList<ProductInstanceActorRelation>>> GetProductInstanceActorRelationsAsync(GetProductInstanceActorRelationsRequest request)
        {
            // The task is returned unawaited, so errors reach the caller's await without being
            // logged here.
            var task = _httpSender.PostAsync<Response<IList<ProductInstanceActorRelation>>>(request, "financial", "productInstanceActorRelation", "getProductInstanceActorRelations");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<ProductInstanceActorRelation>> GetProductInstanceActorRelations(GetProductInstanceActorRelationsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ProductInstanceActorRelation>>>(request, "financial", "productInstanceActorRelation", "getProductInstanceActorRelations");
            }
            catch (Exception ex)
            {
                // The warning keeps the full exception text, and the bare throw leaves the
                // exception and its stack unchanged for the caller.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
