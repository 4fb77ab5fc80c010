/*
 * Sends product-variant commands and queries to a remote service over HTTP. Each method hands its
 * command or request object to the inherited IHttpSender, together with the route segments
 * "inventory", "productVariant" and an operation name, and returns what the sender produces as the
 * method's declared response type. Every operation comes in a pair: an async form that returns the
 * sender's task without awaiting it, and a blocking form that wraps the same call in try/catch.
 * Only the blocking forms log a failure, at warning level, and then rethrow it. The class holds no
 * state of its own beyond what the constructor passes to the base class.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// One class serves both the async and the blocking client interfaces. The two methods of each
    /// pair pass the same route segments, so a caller can switch between them without reaching a
    /// different endpoint. When adding an operation, add both forms and keep their segment strings
    /// identical.
    /// </summary>
    internal class ProductVariantApiServiceClient : WebClient<IProductVariantApiServiceAsyncClient>, IProductVariantApiServiceAsyncClient, IProductVariantApiServiceClient
    {
        /// <summary>
        /// The configuration, logger and sender all go straight to the WebClient base, which
        /// supplies the _httpSender and _log used by every method below.
        /// </summary>
        public ProductVariantApiServiceClient(WebClientConfiguration config, ILog<ProductVariantApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// The base class exposes the async client through this property, and here that is this
        /// same instance, so callers of Service run the async methods declared below.
        /// </summary>
        public override IProductVariantApiServiceAsyncClient Service { get { return this; } }

        /// <summary>
        /// The sender's task is returned as is, without awaiting. Any failure reported through that
        /// task reaches the caller only when it awaits, and it is not logged here, unlike in the
        /// blocking form.
        /// </summary>
        public Task<Response<ProductVariantUpdateResult>> CreateProductVariantAsync(CreateProductVariantCommand command)
        {
            // The last segment names the server-side operation. A typo here, or a change made in
            // only one of the pair, would send the request to an operation that differs from its
            // twin's.
            var response = _httpSender.PostAsync<Response<ProductVariantUpdateResult>>(command, "inventory", "productVariant", "createProductVariant");
            response.ConfigureAwait(false);
            return response;
        }
        /// <summary>
        /// This is the blocking twin of CreateProductVariantAsync, with the same command, segments
        /// and response type. The call does not return until the sender has a result or throws.
        /// </summary>
        public Response<ProductVariantUpdateResult> CreateProductVariant(CreateProductVariantCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ProductVariantUpdateResult>>(command, "inventory", "productVariant", "createProductVariant");
            }
            catch (System.Exception ex)
            {
                // ex.ToString() records the exception type, message, stack trace and any inner
                // exceptions, so the warning holds the full failure before it propagates.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers still see the failure. Logging never swallows an error here.
                throw;
            }
        }

        /// <summary>
        /// The response wraps a DeleteResultCode rather than a model. The caller reads the result
        /// code from it instead of receiving the deleted entity.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteProductVariantAsync(DeleteProductVariantCommand command)
        {
            var response = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "inventory", "productVariant", "deleteProductVariant");
            response.ConfigureAwait(false);
            return response;
        }
        /// <summary>
        /// Blocking form of the delete. It logs and rethrows on failure, as the other blocking
        /// methods do.
        /// </summary>
        public Response<DeleteResultCode> DeleteProductVariant(DeleteProductVariantCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "inventory", "productVariant", "deleteProductVariant");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Read operations are also sent with POST. The request object travels as the body rather
        /// than in the address, just as commands do.
        /// </summary>
        public Task<Response<GetResult<ProductVariant>>> GetProductVariantAsync(GetProductVariantRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<ProductVariant>>>(request, "inventory", "productVariant", "getProductVariant");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<GetResult<ProductVariant>> GetProductVariant(GetProductVariantRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductVariant>>>(request, "inventory", "productVariant", "getProductVariant");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Same shape as GetProductVariantAsync, but the result is wrapped as a ProductVariantInfo
        /// rather than a ProductVariant.
        /// </summary>
        public Task<Response<GetResult<ProductVariantInfo>>> GetProductVariantInfoAsync(GetProductVariantInfoRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<ProductVariantInfo>>>(request, "inventory", "productVariant", "getProductVariantInfo");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<GetResult<ProductVariantInfo>> GetProductVariantInfo(GetProductVariantInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductVariantInfo>>>(request, "inventory", "productVariant", "getProductVariantInfo");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a single ProductVariantInfoPageResult. Which page to return is carried in the
        /// request object.
        /// </summary>
        public Task<Response<ProductVariantInfoPageResult>> GetProductVariantInfoPageAsync(GetProductVariantInfoPageRequest request)
        {
            var response = _httpSender.PostAsync<Response<ProductVariantInfoPageResult>>(request, "inventory", "productVariant", "getProductVariantInfoPage");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<ProductVariantInfoPageResult> GetProductVariantInfoPage(GetProductVariantInfoPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ProductVariantInfoPageResult>>(request, "inventory", "productVariant", "getProductVariantInfoPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a list of ProductVariantInfo inside the response wrapper, with no paging result
        /// type.
        /// </summary>
        public Task<Response<IList<ProductVariantInfo>>> GetProductVariantInfosAsync(GetProductVariantInfosRequest request)
        {
            var response = _httpSender.PostAsync<Response<IList<ProductVariantInfo>>>(request, "inventory", "productVariant", "getProductVariantInfos");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<IList<ProductVariantInfo>> GetProductVariantInfos(GetProductVariantInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ProductVariantInfo>>>(request, "inventory", "productVariant", "getProductVariantInfos");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Each list entry is a KeyedResult whose key is an OrganizationalUnitToEntityKey. Callers
        /// can match every returned ProductVariantInfo to the key it belongs to rather than relying
        /// on list order.
        /// </summary>
        public Task<Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductVariantInfo>>>> GetProductVariantInfosByOrganizationalUnitsAsync(GetProductVariantInfosByOrganizationalUnitsRequest request)
        {
            var response = _httpSender.PostAsync<Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductVariantInfo>>>>(request, "inventory", "productVariant", "getProductVariantInfosByOrganizationalUnits");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductVariantInfo>>> GetProductVariantInfosByOrganizationalUnits(GetProductVariantInfosByOrganizationalUnitsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductVariantInfo>>>>(request, "inventory", "productVariant", "getProductVariantInfosByOrganizationalUnits");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Paged counterpart of GetProductVariants, returning ProductVariantPageResult instead of a
        /// plain list.
        /// </summary>
        public Task<Response<ProductVariantPageResult>> GetProductVariantPageAsync(GetProductVariantPageRequest request)
        {
            var response = _httpSender.PostAsync<Response<ProductVariantPageResult>>(request, "inventory", "productVariant", "getProductVariantPage");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<ProductVariantPageResult> GetProductVariantPage(GetProductVariantPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ProductVariantPageResult>>(request, "inventory", "productVariant", "getProductVariantPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The read side of UpdateProductVariantPurchaseQuantitySettings further down. The settings
        /// come back wrapped in GetResult.
        /// </summary>
        public Task<Response<GetResult<ProductVariantPurchaseQuantitySettings>>> GetProductVariantPurchaseQuantitySettingsAsync(GetProductVariantPurchaseQuantitySettingsRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<ProductVariantPurchaseQuantitySettings>>>(request, "inventory", "productVariant", "getProductVariantPurchaseQuantitySettings");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<GetResult<ProductVariantPurchaseQuantitySettings>> GetProductVariantPurchaseQuantitySettings(GetProductVariantPurchaseQuantitySettingsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductVariantPurchaseQuantitySettings>>>(request, "inventory", "productVariant", "getProductVariantPurchaseQuantitySettings");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns full ProductVariant objects in an IList, whereas GetProductVariantInfos returns
        /// ProductVariantInfo.
        /// </summary>
        public Task<Response<IList<ProductVariant>>> GetProductVariantsAsync(GetProductVariantsRequest request)
        {
            var response = _httpSender.PostAsync<Response<IList<ProductVariant>>>(request, "inventory", "productVariant", "getProductVariants");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<IList<ProductVariant>> GetProductVariants(GetProductVariantsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ProductVariant>>>(request, "inventory", "productVariant", "getProductVariants");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The operation segment is getProductVariantSalesPricesModel, but the payload type is
        /// ProductSalesPricesModel. Keep the segment string unchanged even though the type name
        /// differs.
        /// </summary>
        public Task<Response<GetResult<ProductSalesPricesModel>>> GetProductVariantSalesPricesModelAsync(GetProductVariantSalesPricesModelRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<ProductSalesPricesModel>>>(request, "inventory", "productVariant", "getProductVariantSalesPricesModel");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<GetResult<ProductSalesPricesModel>> GetProductVariantSalesPricesModel(GetProductVariantSalesPricesModelRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductSalesPricesModel>>>(request, "inventory", "productVariant", "getProductVariantSalesPricesModel");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This pair uses ResponseList instead of the Response wrapper that every other method in
        /// this class uses. Its entries are keyed by int, so callers must handle that different
        /// outer type.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, ProductVariantOverridablePropertiesModel>>> GetProductVariantsOverridablePropertiesAsync(GetProductVariantsOverridablePropertiesRequest request)
        {
            var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, ProductVariantOverridablePropertiesModel>>>(request, "inventory", "productVariant", "getProductVariantsOverridableProperties");
            response.ConfigureAwait(false);
            return response;
        }
        public ResponseList<KeyedResult<int, ProductVariantOverridablePropertiesModel>> GetProductVariantsOverridableProperties(GetProductVariantsOverridablePropertiesRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, ProductVariantOverridablePropertiesModel>>>(request, "inventory", "productVariant", "getProductVariantsOverridableProperties");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// EntityUsage is written with its full namespace in the return type and in the generic
        /// argument, so the async and blocking forms name the same type.
        /// </summary>
        public Task<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductVariantUsageKind>>>> GetProductVariantUsageAsync(GetProductVariantUsageRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductVariantUsageKind>>>>(request, "inventory", "productVariant", "getProductVariantUsage");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductVariantUsageKind>>> GetProductVariantUsage(GetProductVariantUsageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductVariantUsageKind>>>>(request, "inventory", "productVariant", "getProductVariantUsage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The payload is a bare bool inside the response wrapper. The answer to the request comes
        /// back as that single value.
        /// </summary>
        public Task<Response<bool>> IsProductVariantDisplayNameUniqueAsync(IsProductVariantDisplayNameUniqueRequest request)
        {
            var response = _httpSender.PostAsync<Response<bool>>(request, "inventory", "productVariant", "isProductVariantDisplayNameUnique");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<bool> IsProductVariantDisplayNameUnique(IsProductVariantDisplayNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "inventory", "productVariant", "isProductVariantDisplayNameUnique");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a concrete List of EntityDescriptor rather than the IList used by the other list
        /// operations. Keep both forms on List so their signatures match.
        /// </summary>
        public Task<Response<List<EntityDescriptor>>> LookupProductVariantsAsync(LookupProductVariantsRequest request)
        {
            var response = _httpSender.PostAsync<Response<List<EntityDescriptor>>>(request, "inventory", "productVariant", "lookupProductVariants");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<List<EntityDescriptor>> LookupProductVariants(LookupProductVariantsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<EntityDescriptor>>>(request, "inventory", "productVariant", "lookupProductVariants");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The response is typed with Unit, so the wrapper holds no data model, unlike the getters.
        /// </summary>
        public Task<Response<Unit>> SetProductVariantsOrderAsync(SetProductVariantsOrderCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "productVariant", "setProductVariantsOrder");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<Unit> SetProductVariantsOrder(SetProductVariantsOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "productVariant", "setProductVariantsOrder");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update returns the same ProductVariantUpdateResult type as create. Callers can handle
        /// both outcomes the same way.
        /// </summary>
        public Task<Response<ProductVariantUpdateResult>> UpdateProductVariantAsync(UpdateProductVariantCommand command)
        {
            var response = _httpSender.PostAsync<Response<ProductVariantUpdateResult>>(command, "inventory", "productVariant", "updateProductVariant");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<ProductVariantUpdateResult> UpdateProductVariant(UpdateProductVariantCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ProductVariantUpdateResult>>(command, "inventory", "productVariant", "updateProductVariant");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Write side of GetProductVariantPurchaseQuantitySettings. It returns a Unit response like
        /// SetProductVariantsOrder.
        /// </summary>
        public Task<Response<Unit>> UpdateProductVariantPurchaseQuantitySettingsAsync(UpdateProductVariantPurchaseQuantitySettingsCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "productVariant", "updateProductVariantPurchaseQuantitySettings");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<Unit> UpdateProductVariantPurchaseQuantitySettings(UpdateProductVariantPurchaseQuantitySettingsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "productVariant", "updateProductVariantPurchaseQuantitySettings");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
