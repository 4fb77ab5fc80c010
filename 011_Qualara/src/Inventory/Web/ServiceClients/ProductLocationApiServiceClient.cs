/*
 * Exposes the inventory product-location operations as both awaitable and blocking calls over one
 * HTTP sender. Each operation is a pair. The Async member hands the request or command object to
 * the sender's PostAsync and returns that task. The blocking member calls Post inside a try block
 * that writes the exception text as a warning and rethrows it. Both members of a pair post to the
 * same three-part route, which starts with inventory and productLocation and ends in the operation
 * name, and both ask the sender for the same response type. The sender, logger and configuration
 * reach the base client through the constructor, and this class keeps no state of its own.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Implements both the awaitable and the blocking contract for the same operations, so one
    /// instance can stand behind either interface; the generic argument of the base class names the
    /// async contract that Service has to return.
    /// </summary>
    internal class ProductLocationApiServiceClient : WebClient<IProductLocationApiServiceAsyncClient>, IProductLocationApiServiceAsyncClient, IProductLocationApiServiceClient
    {
        /// <summary>
        /// Forwards all three dependencies to the base client; the _httpSender and _log members
        /// used below are not declared in this class and so are inherited from that base.
        /// </summary>
        public ProductLocationApiServiceClient(WebClientConfiguration config, ILog<ProductLocationApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns the instance itself, because this class implements the async contract directly
        /// rather than wrapping another object.
        /// </summary>
        public override IProductLocationApiServiceAsyncClient Service => this;

        /// <summary>
        /// Async members have none of the log-and-rethrow wrapping of their blocking twins, so a
        /// failure reaches the caller only through the returned task or the PostAsync call itself,
        /// and no warning is written here.
        /// </summary>
        public Task<Response<int>> CreateProductLocationAsync(CreateProductLocationCommand command)
        {
            // The route goes to the sender as an array of three segments; the last segment must
            // match the one in CreateProductLocation, or the two forms of the call would reach
            // different server operations.
            var t = _httpSender.PostAsync<Response<int>>(command, ["inventory", "productLocation", "createProductLocation"]);
            t.ConfigureAwait(false);

            return t;
        }

        /// <summary>
        /// Blocks until the post completes and returns the deserialized Response&lt;int&gt;; keep
        /// the payload type in step with CreateProductLocationAsync, since both describe one server
        /// operation.
        /// </summary>
        public Response<int> CreateProductLocation(CreateProductLocationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, ["inventory", "productLocation", "createProductLocation"]);
            }
            catch (Exception e)
            {
                // Exception.ToString includes the exception type, message and stack trace, so the
                // warning records where inside the sender the call failed.
                _log.Warn(e.ToString());
                // A bare throw rethrows the original exception with its stack trace intact, so the
                // warning is written in addition to the exception, not instead of it, and callers
                // must still handle the failure.
                throw;
            }
        }

        /// <summary>
        /// The outcome of a delete comes back as a DeleteResultCode inside the response, so a call
        /// that returns without an exception still carries a result code for the caller to read.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteProductLocationAsync(DeleteProductLocationCommand command)
        {
            var t = _httpSender.PostAsync<Response<DeleteResultCode>>(command, ["inventory", "productLocation", "deleteProductLocation"]);
            t.ConfigureAwait(false);

            return t;
        }

        public Response<DeleteResultCode> DeleteProductLocation(DeleteProductLocationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, ["inventory", "productLocation", "deleteProductLocation"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads also go over POST with the whole request object as the body; the located item
        /// arrives wrapped in GetResult inside Response.
        /// </summary>
        public Task<Response<GetResult<ProductLocation>>> GetDefaultProductLocationOfOuAsync(GetDefaultProductLocationOfOuRequest request)
        {
            var t = _httpSender.PostAsync<Response<GetResult<ProductLocation>>>(request, ["inventory", "productLocation", "getDefaultProductLocationOfOu"]);
            t.ConfigureAwait(false);

            return t;
        }

        /// <summary>
        /// Same route and response type as the async form above; changing one without the other
        /// would split the pair across two server operations.
        /// </summary>
        public Response<GetResult<ProductLocation>> GetDefaultProductLocationOfOu(GetDefaultProductLocationOfOuRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductLocation>>>(request, ["inventory", "productLocation", "getDefaultProductLocationOfOu"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Has the same response type as GetDefaultProductLocationOfOu but its own request type and
        /// route, so the two are distinct server operations despite their matching result shape.
        /// </summary>
        public Task<Response<GetResult<ProductLocation>>> GetDefaultProductLocationOfStockOuAsync(GetDefaultProductLocationOfStockOuRequest request)
        {
            var t = _httpSender.PostAsync<Response<GetResult<ProductLocation>>>(request, ["inventory", "productLocation", "getDefaultProductLocationOfStockOu"]);
            t.ConfigureAwait(false);

            return t;
        }

        public Response<GetResult<ProductLocation>> GetDefaultProductLocationOfStockOu(GetDefaultProductLocationOfStockOuRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductLocation>>>(request, ["inventory", "productLocation", "getDefaultProductLocationOfStockOu"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Uses ResponseList rather than Response, so the items come back in the list wrapper
        /// directly, without a GetResult layer around them.
        /// </summary>
        public Task<ResponseList<OrganizationalUnitToDefaultLocation>> GetDefaultProductLocationsAsync(GetDefaultProductLocationsRequest request)
        {
            var t = _httpSender.PostAsync<ResponseList<OrganizationalUnitToDefaultLocation>>(request, ["inventory", "productLocation", "getDefaultProductLocations"]);
            t.ConfigureAwait(false);

            return t;
        }

        public ResponseList<OrganizationalUnitToDefaultLocation> GetDefaultProductLocations(GetDefaultProductLocationsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<OrganizationalUnitToDefaultLocation>>(request, ["inventory", "productLocation", "getDefaultProductLocations"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Single-item read by request object; like the other reads it returns GetResult wrapped in
        /// Response.
        /// </summary>
        public Task<Response<GetResult<ProductLocation>>> GetProductLocationAsync(GetProductLocationRequest request)
        {
            var t = _httpSender.PostAsync<Response<GetResult<ProductLocation>>>(request, ["inventory", "productLocation", "getProductLocation"]);
            t.ConfigureAwait(false);

            return t;
        }

        public Response<GetResult<ProductLocation>> GetProductLocation(GetProductLocationRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductLocation>>>(request, ["inventory", "productLocation", "getProductLocation"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Any paging values travel inside the request object; this client adds nothing to the body
        /// and passes the request to the sender unchanged.
        /// </summary>
        public Task<Response<GetProductLocationPageResult>> GetProductLocationPageAsync(GetProductLocationPageRequest request)
        {
            var t = _httpSender.PostAsync<Response<GetProductLocationPageResult>>(request, ["inventory", "productLocation", "getProductLocationPage"]);
            t.ConfigureAwait(false);

            return t;
        }

        public Response<GetProductLocationPageResult> GetProductLocationPage(GetProductLocationPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetProductLocationPageResult>>(request, ["inventory", "productLocation", "getProductLocationPage"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Each list item is a KeyedResult that pairs an int key with a ProductLocation, unlike
        /// GetProductLocationsByOrganizationalUnitIds, which returns bare ProductLocation items.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, ProductLocation>>> GetProductLocationsAsync(GetProductLocationsRequest request)
        {
            var t = _httpSender.PostAsync<ResponseList<KeyedResult<int, ProductLocation>>>(request, ["inventory", "productLocation", "getProductLocations"]);
            t.ConfigureAwait(false);

            return t;
        }

        public ResponseList<KeyedResult<int, ProductLocation>> GetProductLocations(GetProductLocationsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, ProductLocation>>>(request, ["inventory", "productLocation", "getProductLocations"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<ResponseList<ProductLocation>> GetProductLocationsByOrganizationalUnitIdsAsync(GetProductLocationsByOrganizationalUnitIdsRequest request)
        {
            var t = _httpSender.PostAsync<ResponseList<ProductLocation>>(request, ["inventory", "productLocation", "getProductLocationsByOrganizationalUnitIds"]);
            t.ConfigureAwait(false);

            return t;
        }

        public ResponseList<ProductLocation> GetProductLocationsByOrganizationalUnitIds(GetProductLocationsByOrganizationalUnitIdsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<ProductLocation>>(request, ["inventory", "productLocation", "getProductLocationsByOrganizationalUnitIds"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The count comes back as an int inside GetResult, so it is limited to the int range.
        /// </summary>
        public Task<Response<GetResult<int>>> GetProductLocationsCountAsync(GetProductLocationsCountRequest request)
        {
            var t = _httpSender.PostAsync<Response<GetResult<int>>>(request, ["inventory", "productLocation", "getProductLocationsCount"]);
            t.ConfigureAwait(false);

            return t;
        }

        public Response<GetResult<int>> GetProductLocationsCount(GetProductLocationsCountRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<int>>>(request, ["inventory", "productLocation", "getProductLocationsCount"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// EntityUsage is written with its full namespace because the using directives at the top
        /// do not import Qualara.Core.Contract.Api; the blocking twin repeats the same full name.
        /// </summary>
        public Task<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductLocationUsageKind>>>> GetProductLocationUsageAsync(GetProductLocationUsageRequest request)
        {
            var t = _httpSender.PostAsync<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductLocationUsageKind>>>>(request, ["inventory", "productLocation", "getProductLocationUsage"]);
            t.ConfigureAwait(false);

            return t;
        }

        public Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductLocationUsageKind>>> GetProductLocationUsage(GetProductLocationUsageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductLocationUsageKind>>>>(request, ["inventory", "productLocation", "getProductLocationUsage"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// This lookup asks for a concrete List, whereas LookupProductLocationsWithAvailability
        /// asks for an IList; the sender deserializes into whatever type is given as the generic
        /// argument.
        /// </summary>
        public Task<Response<System.Collections.Generic.List<ProductLocation>>> LookupProductLocationsAsync(LookupProductLocationsRequest request)
        {
            var t = _httpSender.PostAsync<Response<System.Collections.Generic.List<ProductLocation>>>(request, ["inventory", "productLocation", "lookupProductLocations"]);
            t.ConfigureAwait(false);

            return t;
        }

        public Response<System.Collections.Generic.List<ProductLocation>> LookupProductLocations(LookupProductLocationsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.Collections.Generic.List<ProductLocation>>>(request, ["inventory", "productLocation", "lookupProductLocations"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The availability variant returns ProductLocationLookupResultItem entries rather than
        /// ProductLocation, so callers of the two lookups handle different item types.
        /// </summary>
        public Task<Response<System.Collections.Generic.IList<ProductLocationLookupResultItem>>> LookupProductLocationsWithAvailabilityAsync(LookupProductLocationsWithAvailabilityRequest request)
        {
            var t = _httpSender.PostAsync<Response<System.Collections.Generic.IList<ProductLocationLookupResultItem>>>(request, ["inventory", "productLocation", "lookupProductLocationsWithAvailability"]);
            t.ConfigureAwait(false);

            return t;
        }

        public Response<System.Collections.Generic.IList<ProductLocationLookupResultItem>> LookupProductLocationsWithAvailability(LookupProductLocationsWithAvailabilityRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.Collections.Generic.IList<ProductLocationLookupResultItem>>>(request, ["inventory", "productLocation", "lookupProductLocationsWithAvailability"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns Response&lt;Unit&gt;, so an update yields no data payload; the caller reads the
        /// outcome from the Response wrapper or from an exception.
        /// </summary>
        public Task<Response<Unit>> UpdateProductLocationAsync(UpdateProductLocationCommand command)
        {
            var t = _httpSender.PostAsync<Response<Unit>>(command, ["inventory", "productLocation", "updateProductLocation"]);
            t.ConfigureAwait(false);

            return t;
        }

        /// <summary>
        /// Last blocking member; like the others it logs the exception as a warning and rethrows
        /// it, leaving the handling to the caller.
        /// </summary>
        public Response<Unit> UpdateProductLocation(UpdateProductLocationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, ["inventory", "productLocation", "updateProductLocation"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
