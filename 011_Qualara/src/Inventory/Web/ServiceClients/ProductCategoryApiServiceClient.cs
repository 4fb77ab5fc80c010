/*
 * Forwards each product-category operation to a remote service by posting a request or command
 * object through the injected HTTP sender and returning the typed response wrapper it yields.
 * Every operation comes as a pair. The Async method hands back the sender's task as it is. The
 * blocking method calls the sender's synchronous Post, logs any exception as a warning and
 * rethrows it. Both methods of a pair pass the same three route segments, "inventory",
 * "productCategory" and an operation name, so a change to a route or response type has to be made
 * in both. The class keeps no state of its own beyond what the base constructor receives.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// One object implements both the async and the blocking client interfaces. The base class is
    /// parameterised with the async interface, which is the type the Service property below has to
    /// return.
    /// </summary>
    internal class ProductCategoryApiServiceClient: Qualara.Core.Contract.WebClient.WebClient<IProductCategoryApiServiceAsyncClient>, IProductCategoryApiServiceAsyncClient, IProductCategoryApiServiceClient
    {
        /// <summary>
        /// All three dependencies go straight to the base constructor. The _httpSender and _log
        /// fields used by every method below are not declared in this class, so they come from the
        /// base class.
        /// </summary>
        public ProductCategoryApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<ProductCategoryApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns the instance itself rather than a separate object. This compiles only because
        /// the class implements IProductCategoryApiServiceAsyncClient, so dropping that interface
        /// from the declaration would break this getter.
        /// </summary>
        public override IProductCategoryApiServiceAsyncClient Service
        {
            get { return this; }
        }

        /// <summary>
        /// The sender's task is returned without being awaited, so a failed post surfaces only when
        /// the caller awaits it. Nothing is logged on this path, unlike the blocking method below.
        /// The result is a list of int-keyed validation results.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, ProductCategoryValidationResult>>>> CheckProductCategoriesValidAsync(CheckProductCategoriesValidRequest request)
        {
            // The request object comes first, then the route segments. The generic argument is the
            // only place the expected response shape is stated, so it must match the interface
            // signature and the synchronous call that follows.
            var result = _httpSender.PostAsync<Response<IList<KeyedResult<int, ProductCategoryValidationResult>>>>(request, "inventory", "productCategory", "checkProductCategoriesValid");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// The blocking twin wraps the call in a catch that logs and rethrows, so the caller still
        /// receives the exception the sender raised. Every synchronous method in this class repeats
        /// this pattern with its own route and response type.
        /// </summary>
        public Response<IList<KeyedResult<int, ProductCategoryValidationResult>>> CheckProductCategoriesValid(CheckProductCategoriesValidRequest request)
        {
            try
            {
                // The final segment must be the same "checkProductCategoriesValid" as in the async
                // version, otherwise the two methods would reach different endpoints.
                return _httpSender.Post<Response<IList<KeyedResult<int, ProductCategoryValidationResult>>>>(request, "inventory", "productCategory", "checkProductCategoriesValid");
            }
            catch (Exception ex)
            {
                // ex.ToString() writes the exception type, message, inner exceptions and stack
                // trace, so the whole chain is kept in the log even though the exception continues
                // upward.
                _log.Warn(ex.ToString());
                // A bare throw keeps the original stack trace, whereas rethrowing the caught
                // variable would restart the trace at this method.
                throw;
            }
        }

        /// <summary>
        /// Typed as Response&lt;Unit&gt;, the same as UpdateProductCategory further down, so the
        /// only typed payload is Unit. The async and blocking versions must keep that type in step.
        /// </summary>
        public Task<Response<Unit>> CopyAllProductCategoriesOverridablePropertiesAsync(CopyAllProductCategoriesOverridablePropertiesCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "productCategory", "copyAllProductCategoriesOverridableProperties");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Same log-and-rethrow wrapper as CheckProductCategoriesValid, posting to the
        /// "copyAllProductCategoriesOverridableProperties" route.
        /// </summary>
        public Response<Unit> CopyAllProductCategoriesOverridableProperties(CopyAllProductCategoriesOverridablePropertiesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "productCategory", "copyAllProductCategoriesOverridableProperties");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// CopyProductCategory and CreateProductCategory both return Response&lt;int&gt;. Only the
        /// command type and the last route segment tell them apart, so swapping those segments
        /// would still compile.
        /// </summary>
        public Task<Response<int>> CopyProductCategoryAsync(CopyProductCategoryCommand command)
        {
            var result = _httpSender.PostAsync<Response<int>>(command, "inventory", "productCategory", "copyProductCategory");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking copy: the same command object is posted synchronously, and any failure is
        /// logged at warning level before being rethrown.
        /// </summary>
        public Response<int> CopyProductCategory(CopyProductCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "inventory", "productCategory", "copyProductCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Shares its response shape with the copy operation above but posts to
        /// "createProductCategory".
        /// </summary>
        public Task<Response<int>> CreateProductCategoryAsync(CreateProductCategoryCommand command)
        {
            var result = _httpSender.PostAsync<Response<int>>(command, "inventory", "productCategory", "createProductCategory");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking create, following the same try, log and rethrow sequence as the other
        /// synchronous methods.
        /// </summary>
        public Response<int> CreateProductCategory(CreateProductCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "inventory", "productCategory", "createProductCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the other commands, this one has MarkAsDeletedResultCode as its payload type, so
        /// callers get that value inside the response wrapper.
        /// </summary>
        public Task<Response<MarkAsDeletedResultCode>> DeleteProductCategoryAsync(DeleteProductCategoryCommand command)
        {
            var result = _httpSender.PostAsync<Response<MarkAsDeletedResultCode>>(command, "inventory", "productCategory", "deleteProductCategory");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking delete: the payload type must stay MarkAsDeletedResultCode here and in the
        /// async version above.
        /// </summary>
        public Response<MarkAsDeletedResultCode> DeleteProductCategory(DeleteProductCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<MarkAsDeletedResultCode>>(command, "inventory", "productCategory", "deleteProductCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Read operations also go through PostAsync, with the request object handed over exactly
        /// like a command. Child categories deserialize into IList&lt;ProductCategory&gt;.
        /// </summary>
        public Task<Response<IList<ProductCategory>>> GetChildProductCategoriesAsync(GetChildProductCategoriesRequest request)
        {
            var result = _httpSender.PostAsync<Response<IList<ProductCategory>>>(request, "inventory", "productCategory", "getChildProductCategories");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking version of the child listing, with the same route and list type as its async
        /// twin.
        /// </summary>
        public Response<IList<ProductCategory>> GetChildProductCategories(GetChildProductCategoriesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ProductCategory>>>(request, "inventory", "productCategory", "getChildProductCategories");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The payload is a concrete Dictionary&lt;int, int&gt; rather than an interface, while the
        /// list endpoints use IList. The deserialization target follows whatever type parameter is
        /// written here.
        /// </summary>
        public Task<Response<Dictionary<int, int>>> GetChildProductCategoriesCountAsync(GetChildProductCategoriesCountRequest request)
        {
            var result = _httpSender.PostAsync<Response<Dictionary<int, int>>>(request, "inventory", "productCategory", "getChildProductCategoriesCount");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking count lookup. Its dictionary type must match the one in the async version
        /// exactly.
        /// </summary>
        public Response<Dictionary<int, int>> GetChildProductCategoriesCount(GetChildProductCategoriesCountRequest request)
        {
            try
            {
                return _httpSender.Post<Response<Dictionary<int, int>>>(request, "inventory", "productCategory", "getChildProductCategoriesCount");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The Info endpoints mirror the ProductCategory ones (child, root, by list and single) but
        /// deserialize into ProductCategoryInfo. An Info route paired with a ProductCategory type
        /// still compiles, so the segment and the type have to be kept together by hand.
        /// </summary>
        public Task<Response<IList<ProductCategoryInfo>>> GetChildProductCategoryInfosAsync(GetChildProductCategoryInfosRequest request)
        {
            var result = _httpSender.PostAsync<Response<IList<ProductCategoryInfo>>>(request, "inventory", "productCategory", "getChildProductCategoryInfos");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking child Info listing, using the same logging wrapper.
        /// </summary>
        public Response<IList<ProductCategoryInfo>> GetChildProductCategoryInfos(GetChildProductCategoryInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ProductCategoryInfo>>>(request, "inventory", "productCategory", "getChildProductCategoryInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Plain list query returning IList&lt;ProductCategory&gt;, using the request type
        /// GetProductCategoriesRequest.
        /// </summary>
        public Task<Response<IList<ProductCategory>>> GetProductCategoriesAsync(GetProductCategoriesRequest request)
        {
            var result = _httpSender.PostAsync<Response<IList<ProductCategory>>>(request, "inventory", "productCategory", "getProductCategories");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking list query. Apart from the request type and route segment, it matches
        /// GetRootProductCategories and GetChildProductCategories.
        /// </summary>
        public Response<IList<ProductCategory>> GetProductCategories(GetProductCategoriesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ProductCategory>>>(request, "inventory", "productCategory", "getProductCategories");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Results are keyed by string here, whereas the validity check at the top uses int keys.
        /// The key type is fixed only by this generic argument.
        /// </summary>
        public Task<Response<IList<KeyedResult<string, ProductCategory>>>> GetProductCategoriesByIdentifiersAsync(GetProductCategoriesByIdentifiersRequest request)
        {
            var result = _httpSender.PostAsync<Response<IList<KeyedResult<string, ProductCategory>>>>(request, "inventory", "productCategory", "getProductCategoriesByIdentifiers");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking identifier lookup with the same string-keyed list type.
        /// </summary>
        public Response<IList<KeyedResult<string, ProductCategory>>> GetProductCategoriesByIdentifiers(GetProductCategoriesByIdentifiersRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<string, ProductCategory>>>>(request, "inventory", "productCategory", "getProductCategoriesByIdentifiers");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts to "getProductCategoriesInfos". The route spelling must stay exactly as written in
        /// both methods of the pair.
        /// </summary>
        public Task<Response<IList<ProductCategoryInfo>>> GetProductCategoriesInfosAsync(GetProductCategoriesInfosRequest request)
        {
            var result = _httpSender.PostAsync<Response<IList<ProductCategoryInfo>>>(request, "inventory", "productCategory", "getProductCategoriesInfos");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking Info list, with the same route and type as the async version.
        /// </summary>
        public Response<IList<ProductCategoryInfo>> GetProductCategoriesInfos(GetProductCategoriesInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ProductCategoryInfo>>>(request, "inventory", "productCategory", "getProductCategoriesInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// GetResult&lt;ProductCategory&gt; wraps a single item. The identifier lookup uses the
        /// same wrapper, and the Info lookup uses it with ProductCategoryInfo.
        /// </summary>
        public Task<Response<GetResult<ProductCategory>>> GetProductCategoryAsync(GetProductCategoryRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<ProductCategory>>>(request, "inventory", "productCategory", "getProductCategory");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking single lookup, which logs and rethrows on failure like every synchronous method
        /// here.
        /// </summary>
        public Response<GetResult<ProductCategory>> GetProductCategory(GetProductCategoryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductCategory>>>(request, "inventory", "productCategory", "getProductCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The audit result type is written with its full namespace because the using directives at
        /// the top do not import Qualara.Core.Contract.Api.Audit.
        /// </summary>
        public Task<Response<Qualara.Core.Contract.Api.Audit.GetAuditLogPageResult>> GetProductCategoryAuditLogsPageAsync(GetProductCategoryAuditLogsPageRequest request)
        {
            var result = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Audit.GetAuditLogPageResult>>(request, "inventory", "productCategory", "getProductCategoryAuditLogsPage");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking audit page fetch. The fully qualified type has to match the async version.
        /// </summary>
        public Response<Qualara.Core.Contract.Api.Audit.GetAuditLogPageResult> GetProductCategoryAuditLogsPage(GetProductCategoryAuditLogsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<Qualara.Core.Contract.Api.Audit.GetAuditLogPageResult>>(request, "inventory", "productCategory", "getProductCategoryAuditLogsPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Identical response type to GetProductCategoryAsync. Only the request type and the
        /// "getProductCategoryByIdentifier" segment differ.
        /// </summary>
        public Task<Response<GetResult<ProductCategory>>> GetProductCategoryByIdentifierAsync(GetProductCategoryByIdentifierRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<ProductCategory>>>(request, "inventory", "productCategory", "getProductCategoryByIdentifier");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking identifier lookup using the same wrapper and route.
        /// </summary>
        public Response<GetResult<ProductCategory>> GetProductCategoryByIdentifier(GetProductCategoryByIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductCategory>>>(request, "inventory", "productCategory", "getProductCategoryByIdentifier");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Single Info lookup wrapped in GetResult, posting to "getProductCategoryInfo".
        /// </summary>
        public Task<Response<GetResult<ProductCategoryInfo>>> GetProductCategoryInfoAsync(GetProductCategoryInfoRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<ProductCategoryInfo>>>(request, "inventory", "productCategory", "getProductCategoryInfo");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking single Info lookup, following the same pattern as the other synchronous
        /// methods.
        /// </summary>
        public Response<GetResult<ProductCategoryInfo>> GetProductCategoryInfo(GetProductCategoryInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductCategoryInfo>>>(request, "inventory", "productCategory", "getProductCategoryInfo");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// EntityUsage is written with its full namespace because Qualara.Core.Contract.Api itself
        /// is not among the imports. ProductCategoryUsageKind is its type argument.
        /// </summary>
        public Task<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductCategoryUsageKind>>>> GetProductCategoryUsageAsync(GetProductCategoryUsageRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductCategoryUsageKind>>>>(request, "inventory", "productCategory", "getProductCategoryUsage");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking usage lookup. The nested generic type must be repeated identically here.
        /// </summary>
        public Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductCategoryUsageKind>>> GetProductCategoryUsage(GetProductCategoryUsageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductCategoryUsageKind>>>>(request, "inventory", "productCategory", "getProductCategoryUsage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Root listing with the same IList&lt;ProductCategory&gt; payload as the child listing.
        /// Its own request type keeps the two apart.
        /// </summary>
        public Task<Response<IList<ProductCategory>>> GetRootProductCategoriesAsync(GetRootProductCategoriesRequest request)
        {
            var result = _httpSender.PostAsync<Response<IList<ProductCategory>>>(request, "inventory", "productCategory", "getRootProductCategories");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking root listing, using the "getRootProductCategories" segment.
        /// </summary>
        public Response<IList<ProductCategory>> GetRootProductCategories(GetRootProductCategoriesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ProductCategory>>>(request, "inventory", "productCategory", "getRootProductCategories");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Root Info listing deserializing into IList&lt;ProductCategoryInfo&gt;.
        /// </summary>
        public Task<Response<IList<ProductCategoryInfo>>> GetRootProductCategoryInfosAsync(GetRootProductCategoryInfosRequest request)
        {
            var result = _httpSender.PostAsync<Response<IList<ProductCategoryInfo>>>(request, "inventory", "productCategory", "getRootProductCategoryInfos");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking root Info listing with the same route and type as its async twin.
        /// </summary>
        public Response<IList<ProductCategoryInfo>> GetRootProductCategoryInfos(GetRootProductCategoryInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ProductCategoryInfo>>>(request, "inventory", "productCategory", "getRootProductCategoryInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The four checks from here on all return Response&lt;bool&gt;. A wrong route segment
        /// would therefore compile without complaint and return a bool from a different endpoint.
        /// </summary>
        public Task<Response<bool>> IsProductCategoryAbstractAsync(IsProductCategoryAbstractRequest request)
        {
            var result = _httpSender.PostAsync<Response<bool>>(request, "inventory", "productCategory", "isProductCategoryAbstract");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking abstract check, wrapped in the same log-and-rethrow block.
        /// </summary>
        public Response<bool> IsProductCategoryAbstract(IsProductCategoryAbstractRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "inventory", "productCategory", "isProductCategoryAbstract");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Boolean check posted to "isProductCategoryEnabled", with IsProductCategoryEnabledRequest
        /// as its request type.
        /// </summary>
        public Task<Response<bool>> IsProductCategoryEnabledAsync(IsProductCategoryEnabledRequest request)
        {
            var result = _httpSender.PostAsync<Response<bool>>(request, "inventory", "productCategory", "isProductCategoryEnabled");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking enabled check, matching its async route exactly.
        /// </summary>
        public Response<bool> IsProductCategoryEnabled(IsProductCategoryEnabledRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "inventory", "productCategory", "isProductCategoryEnabled");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Identifier uniqueness check. It shares Response&lt;bool&gt; with the name check below,
        /// so only the segment and request type separate them.
        /// </summary>
        public Task<Response<bool>> IsProductCategoryIdentifierUniqueAsync(IsProductCategoryIdentifierUniqueRequest request)
        {
            var result = _httpSender.PostAsync<Response<bool>>(request, "inventory", "productCategory", "isProductCategoryIdentifierUnique");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking identifier uniqueness check using the same route.
        /// </summary>
        public Response<bool> IsProductCategoryIdentifierUnique(IsProductCategoryIdentifierUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "inventory", "productCategory", "isProductCategoryIdentifierUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Name uniqueness check posted to "isProductCategoryNameUnique".
        /// </summary>
        public Task<Response<bool>> IsProductCategoryNameUniqueAsync(IsProductCategoryNameUniqueRequest request)
        {
            var result = _httpSender.PostAsync<Response<bool>>(request, "inventory", "productCategory", "isProductCategoryNameUnique");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking name uniqueness check, which logs the exception text before rethrowing.
        /// </summary>
        public Response<bool> IsProductCategoryNameUnique(IsProductCategoryNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "inventory", "productCategory", "isProductCategoryNameUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Deserializes into a concrete List&lt;ProductCategoryEntityDescriptor&gt;, unlike the
        /// IList payloads above. Changing one side of the pair without the other would break the
        /// interface contract.
        /// </summary>
        public Task<Response<List<ProductCategoryEntityDescriptor>>> LookupProductCategoriesAsync(LookupProductCategoriesRequest request)
        {
            var result = _httpSender.PostAsync<Response<List<ProductCategoryEntityDescriptor>>>(request, "inventory", "productCategory", "lookupProductCategories");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking lookup with the same concrete List type as the async version.
        /// </summary>
        public Response<List<ProductCategoryEntityDescriptor>> LookupProductCategories(LookupProductCategoriesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<ProductCategoryEntityDescriptor>>>(request, "inventory", "productCategory", "lookupProductCategories");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update returns Response&lt;Unit&gt; like the copy-all operation. It is the last async
        /// operation, and it also returns the sender's task without awaiting it.
        /// </summary>
        public Task<Response<Unit>> UpdateProductCategoryAsync(UpdateProductCategoryCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "productCategory", "updateProductCategory");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking update. As in every synchronous method, the exception reaches the caller
        /// unchanged after the warning is logged.
        /// </summary>
        public Response<Unit> UpdateProductCategory(UpdateProductCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "productCategory", "updateProductCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
