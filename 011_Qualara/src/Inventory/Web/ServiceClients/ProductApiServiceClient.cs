/*
 * Sends each product operation of the inventory service to an HTTP sender as a POST, once as a
 * task-returning method and once as a blocking one. Every method casts its argument to IRequest
 * and passes it with the segments "inventory" and "product", an action name, and the expected
 * reply type as the generic argument. The blocking methods log any exception as a warning and then
 * rethrow it. The task methods return the sender's task without catching anything. The class
 * declares no fields of its own and uses only the _httpSender and _log it inherits from its base
 * class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Inventory.Web.ServiceClients 
{
    /// <summary>
    /// One instance implements both the async and the sync client interface, and the async
    /// interface is also the base type argument. Each operation is a pair, XAsync and X, that post
    /// the same action string with the same reply type. When adding or renaming an operation,
    /// change both members together, or the two forms will reach different actions or expect
    /// different shapes.
    /// </summary>
    internal class ProductApiServiceClient : WebClient<IProductApiServiceAsyncClient>, IProductApiServiceAsyncClient, IProductApiServiceClient
    {
        #region constructor

        /// <summary>
        /// Passes all three dependencies to the base class, which holds the _httpSender and _log
        /// that every method below uses. This constructor does no setup and no argument checking of
        /// its own.
        /// </summary>
        public ProductApiServiceClient(WebClientConfiguration config, ILog<ProductApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        #endregion

        /// <summary>
        /// Returns this same object typed as the async interface, so anything that reads Service
        /// through the base class reaches the task-returning methods declared here.
        /// </summary>
        public override IProductApiServiceAsyncClient Service { get { return this; } }

        /// <summary>
        /// Posts a CheckProductCanBeDisabledRequest to the checkProductCanBeDisabled action and
        /// returns the sender's task for Response&lt;CheckProductCanBeDisabledResult&gt;. Nothing
        /// here catches or logs. An exception thrown by PostAsync itself leaves this method at
        /// once, and a failure inside the task surfaces only when the caller awaits it.
        /// </summary>
        public Task<Response<CheckProductCanBeDisabledResult>> CheckProductCanBeDisabledAsync(CheckProductCanBeDisabledRequest request)
        {
            // The explicit cast hands the argument over as IRequest. If its runtime type did not
            // implement that interface, the cast would throw InvalidCastException before any
            // request left the process.
            var task = _httpSender.PostAsync<Response<CheckProductCanBeDisabledResult>>((IRequest)request, "inventory", "product", "checkProductCanBeDisabled");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking form of the same check. Post returns the reply already typed as
        /// Response&lt;CheckProductCanBeDisabledResult&gt;, and the calling thread waits for the
        /// whole round trip.
        /// </summary>
        public Response<CheckProductCanBeDisabledResult> CheckProductCanBeDisabled(CheckProductCanBeDisabledRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CheckProductCanBeDisabledResult>> ((IRequest)request, "inventory", "product", "checkProductCanBeDisabled");
            }
            catch (Exception ex)
            {
                // Exception.ToString includes the type, message, inner exceptions and stack trace,
                // so the warning entry keeps the full failure even if the caller later swallows
                // the exception.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception object with its original stack trace.
                // Writing throw ex would reset that trace to this line.
                throw;
            }
        }

        /// <summary>
        /// Task form of checkProductsCanBeBooked. The reply is
        /// Response&lt;IList&lt;KeyedResult&lt;int, bool&gt;&gt;&gt;, a list whose entries each
        /// pair an int key with one bool. Failures reach the caller through the task without being
        /// logged here.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, bool>>>> CheckProductsCanBeBookedAsync(CheckProductsCanBeBookedRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, bool>>>>((IRequest)request, "inventory", "product", "checkProductsCanBeBooked");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking twin of checkProductsCanBeBooked with the same action and reply type. An
        /// exception from Post is written to the warning log and rethrown unchanged.
        /// </summary>
        public Response<IList<KeyedResult<int, bool>>> CheckProductsCanBeBooked(CheckProductsCanBeBookedRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, bool>>>> ((IRequest)request, "inventory", "product", "checkProductsCanBeBooked");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Takes a command object rather than a request, yet casts it to IRequest and posts it
        /// exactly like the request types. The reply for checkProductsDeleted is
        /// Response&lt;CheckProductsDeletedResult&gt;.
        /// </summary>
        public Task<Response<CheckProductsDeletedResult>> CheckProductsDeletedAsync(CheckProductsDeletedCommand command)
        {
            var task = _httpSender.PostAsync<Response<CheckProductsDeletedResult>>((IRequest)command, "inventory", "product", "checkProductsDeleted");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking form of checkProductsDeleted. The command reaches Post through the same
        /// IRequest cast, and a thrown exception is logged at warning level before it propagates.
        /// </summary>
        public Response<CheckProductsDeletedResult> CheckProductsDeleted(CheckProductsDeletedCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CheckProductsDeletedResult>> ((IRequest)command, "inventory", "product", "checkProductsDeleted");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The generic argument here names the concrete List&lt;KeyedResult&lt;int, bool&gt;&gt;
        /// rather than IList. The interface member this implements must declare that exact return
        /// type for checkProductsShouldBeExcludedFromDbDg.
        /// </summary>
        public Task<Response<List<KeyedResult<int, bool>>>> CheckProductsShouldBeExcludedFromDbDgAsync(CheckProductsShouldBeExcludedFromDbDgRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<KeyedResult<int, bool>>>>((IRequest)request, "inventory", "product", "checkProductsShouldBeExcludedFromDbDg");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking call to checkProductsShouldBeExcludedFromDbDg that returns the List-typed reply
        /// from Post. Because of the log-and-rethrow, the exception type the caller sees is the one
        /// Post threw.
        /// </summary>
        public Response<List<KeyedResult<int, bool>>> CheckProductsShouldBeExcludedFromDbDg(CheckProductsShouldBeExcludedFromDbDgRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<int, bool>>>> ((IRequest)request, "inventory", "product", "checkProductsShouldBeExcludedFromDbDg");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts a CopyProductCommand to copyProduct and returns a task for
        /// Response&lt;ProductUpdateResult&gt;. createProduct and updateProduct use the same reply
        /// type.
        /// </summary>
        public Task<Response<ProductUpdateResult>> CopyProductAsync(CopyProductCommand command)
        {
            var task = _httpSender.PostAsync<Response<ProductUpdateResult>>((IRequest)command, "inventory", "product", "copyProduct");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking copyProduct. On failure it logs the exception text as a warning and rethrows
        /// the original, so it never returns a value after an error.
        /// </summary>
        public Response<ProductUpdateResult> CopyProduct(CopyProductCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ProductUpdateResult>> ((IRequest)command, "inventory", "product", "copyProduct");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Task-returning createProduct. It shares ProductUpdateResult with copy and update, so
        /// changing that type affects all three operations in both their forms.
        /// </summary>
        public Task<Response<ProductUpdateResult>> CreateProductAsync(CreateProductCommand command)
        {
            var task = _httpSender.PostAsync<Response<ProductUpdateResult>>((IRequest)command, "inventory", "product", "createProduct");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking createProduct. The reply comes back from Post already typed as
        /// Response&lt;ProductUpdateResult&gt;, and errors are logged and rethrown.
        /// </summary>
        public Response<ProductUpdateResult> CreateProduct(CreateProductCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ProductUpdateResult>> ((IRequest)command, "inventory", "product", "createProduct");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts a DeleteProductCommand to deleteProduct and returns the task variable exactly as
        /// the sender produced it, typed for Response&lt;DeleteProductResult&gt;.
        /// </summary>
        public Task<Response<DeleteProductResult>> DeleteProductAsync(DeleteProductCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteProductResult>>((IRequest)command, "inventory", "product", "deleteProduct");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking deleteProduct. Because the catch rethrows, callers still need their own error
        /// handling; the log entry only records that the failure happened.
        /// </summary>
        public Response<DeleteProductResult> DeleteProduct(DeleteProductCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteProductResult>> ((IRequest)command, "inventory", "product", "deleteProduct");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts to enqueueSearchUpdateForProducts with Response&lt;Unit&gt; as the generic
        /// argument. The cost-price, purchase-quantity, default-cost-price and
        /// overridable-properties updates further down use the same type.
        /// </summary>
        public Task<Response<Unit>> EnqueueSearchUpdateForProductsAsync(EnqueueSearchUpdateForProductsCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>((IRequest)command, "inventory", "product", "enqueueSearchUpdateForProducts");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking enqueueSearchUpdateForProducts. It either returns the Response&lt;Unit&gt; from
        /// Post or logs and rethrows whatever Post threw.
        /// </summary>
        public Response<Unit> EnqueueSearchUpdateForProducts(EnqueueSearchUpdateForProductsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>> ((IRequest)command, "inventory", "product", "enqueueSearchUpdateForProducts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getAllRelatedProducts. Its reply lists the interface IRelatedProduct in an
        /// IReadOnlyList, whereas getRelatedProducts further down names the class RelatedProduct
        /// inside a GetResult.
        /// </summary>
        public Task<Response<IReadOnlyList<IRelatedProduct>>> GetAllRelatedProductsAsync(GetAllRelatedProductsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<IRelatedProduct>>>((IRequest)request, "inventory", "product", "getAllRelatedProducts");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getAllRelatedProducts with the same interface-typed read-only list. Exceptions
        /// are logged as warnings and rethrown.
        /// </summary>
        public Response<IReadOnlyList<IRelatedProduct>> GetAllRelatedProducts(GetAllRelatedProductsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<IRelatedProduct>>> ((IRequest)request, "inventory", "product", "getAllRelatedProducts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getComposedProducts. The list of ComposedProductItem sits inside GetResult, which
        /// sits inside Response, so callers unwrap three layers to reach an item.
        /// </summary>
        public Task<Response<GetResult<IList<ComposedProductItem>>>> GetComposedProductsAsync(GetComposedProductsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<IList<ComposedProductItem>>>>((IRequest)request, "inventory", "product", "getComposedProducts");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getComposedProducts, returning the nested
        /// Response&lt;GetResult&lt;IList&lt;ComposedProductItem&gt;&gt;&gt; straight from Post,
        /// with log-and-rethrow on failure.
        /// </summary>
        public Response<GetResult<IList<ComposedProductItem>>> GetComposedProducts(GetComposedProductsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<IList<ComposedProductItem>>>> ((IRequest)request, "inventory", "product", "getComposedProducts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getInventoryItemInfo. It posts under the "product" segment like every call in this
        /// class and expects one InventoryItemInfo wrapped in GetResult.
        /// </summary>
        public Task<Response<GetResult<InventoryItemInfo>>> GetInventoryItemInfoAsync(GetInventoryItemInfoRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<InventoryItemInfo>>>((IRequest)request, "inventory", "product", "getInventoryItemInfo");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getInventoryItemInfo. If Post throws, the full ToString output goes to the
        /// warning log before the exception is rethrown.
        /// </summary>
        public Response<GetResult<InventoryItemInfo>> GetInventoryItemInfo(GetInventoryItemInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<InventoryItemInfo>>> ((IRequest)request, "inventory", "product", "getInventoryItemInfo");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getNextCopyProductIdentifier, whose reply payload is a plain string inside
        /// Response rather than a result object.
        /// </summary>
        public Task<Response<string>> GetNextCopyProductIdentifierAsync(GetNextCopyProductIdentifierRequest request)
        {
            var task = _httpSender.PostAsync<Response<string>>((IRequest)request, "inventory", "product", "getNextCopyProductIdentifier");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getNextCopyProductIdentifier. The string reply comes straight from Post, and
        /// errors are logged and rethrown.
        /// </summary>
        public Response<string> GetNextCopyProductIdentifier(GetNextCopyProductIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Response<string>> ((IRequest)request, "inventory", "product", "getNextCopyProductIdentifier");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProduct expecting Response&lt;GetResult&lt;Product&gt;&gt;.
        /// getProductByGlobalTradeItemNumber expects the same reply type and differs only in
        /// request type and action name.
        /// </summary>
        public Task<Response<GetResult<Product>>> GetProductAsync(GetProductRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<Product>>>((IRequest)request, "inventory", "product", "getProduct");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProduct, with the same action string and reply type as its async twin above.
        /// </summary>
        public Response<GetResult<Product>> GetProduct(GetProductRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Product>>> ((IRequest)request, "inventory", "product", "getProduct");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductAggregationPrintingSettings. The reply is an IReadOnlyList of int-keyed
        /// ProductAggregationPrintingSettings entries.
        /// </summary>
        public Task<Response<IReadOnlyList<KeyedResult<int, ProductAggregationPrintingSettings>>>> GetProductAggregationPrintingSettingsAsync(GetProductAggregationPrintingSettingsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<KeyedResult<int, ProductAggregationPrintingSettings>>>>((IRequest)request, "inventory", "product", "getProductAggregationPrintingSettings");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductAggregationPrintingSettings. It logs a warning and rethrows if Post
        /// throws.
        /// </summary>
        public Response<IReadOnlyList<KeyedResult<int, ProductAggregationPrintingSettings>>> GetProductAggregationPrintingSettings(GetProductAggregationPrintingSettingsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<KeyedResult<int, ProductAggregationPrintingSettings>>>> ((IRequest)request, "inventory", "product", "getProductAggregationPrintingSettings");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductAttributeValues. The reply is an unkeyed IList of ProductAttributeValue,
        /// unlike the KeyedResult lists used by most bulk calls here.
        /// </summary>
        public Task<Response<IList<ProductAttributeValue>>> GetProductAttributeValuesAsync(GetProductAttributeValuesRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<ProductAttributeValue>>>((IRequest)request, "inventory", "product", "getProductAttributeValues");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductAttributeValues with the same unkeyed IList reply and the usual
        /// log-and-rethrow.
        /// </summary>
        public Response<IList<ProductAttributeValue>> GetProductAttributeValues(GetProductAttributeValuesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ProductAttributeValue>>> ((IRequest)request, "inventory", "product", "getProductAttributeValues");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductAuditLogsPage, expecting Response&lt;GetAuditLogPageResult&gt; from the
        /// sender's task.
        /// </summary>
        public Task<Response<GetAuditLogPageResult>> GetProductAuditLogsPageAsync(GetProductAuditLogsPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetAuditLogPageResult>>((IRequest)request, "inventory", "product", "getProductAuditLogsPage");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductAuditLogsPage. A failure from Post is recorded as a warning and
        /// rethrown to the caller.
        /// </summary>
        public Response<GetAuditLogPageResult> GetProductAuditLogsPage(GetProductAuditLogsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetAuditLogPageResult>> ((IRequest)request, "inventory", "product", "getProductAuditLogsPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductAvgAvailabilityCostPrice, expecting GetCalculatedProductCostPriceResult.
        /// getProductAvgCostPrice uses the same reply type, so callers of either read the same
        /// shape.
        /// </summary>
        public Task<Response<GetCalculatedProductCostPriceResult>> GetProductAvgAvailabilityCostPriceAsync(GetProductAvgAvailabilityCostPriceRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetCalculatedProductCostPriceResult>>((IRequest)request, "inventory", "product", "getProductAvgAvailabilityCostPrice");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductAvgAvailabilityCostPrice. It returns Post's typed reply or logs and
        /// rethrows.
        /// </summary>
        public Response<GetCalculatedProductCostPriceResult> GetProductAvgAvailabilityCostPrice(GetProductAvgAvailabilityCostPriceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetCalculatedProductCostPriceResult>> ((IRequest)request, "inventory", "product", "getProductAvgAvailabilityCostPrice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductAvgCostPrice. It differs from the availability variant above only in its
        /// request type and action name.
        /// </summary>
        public Task<Response<GetCalculatedProductCostPriceResult>> GetProductAvgCostPriceAsync(GetProductAvgCostPriceRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetCalculatedProductCostPriceResult>>((IRequest)request, "inventory", "product", "getProductAvgCostPrice");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductAvgCostPrice with the same reply type and error handling as the other
        /// blocking members.
        /// </summary>
        public Response<GetCalculatedProductCostPriceResult> GetProductAvgCostPrice(GetProductAvgCostPriceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetCalculatedProductCostPriceResult>> ((IRequest)request, "inventory", "product", "getProductAvgCostPrice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductByGlobalTradeItemNumber. The reply type matches getProduct, so both
        /// lookups return the product in the same GetResult wrapper.
        /// </summary>
        public Task<Response<GetResult<Product>>> GetProductByGlobalTradeItemNumberAsync(GetProductByGlobalTradeItemNumberRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<Product>>>((IRequest)request, "inventory", "product", "getProductByGlobalTradeItemNumber");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductByGlobalTradeItemNumber. Exceptions are logged at warning level and
        /// rethrown.
        /// </summary>
        public Response<GetResult<Product>> GetProductByGlobalTradeItemNumber(GetProductByGlobalTradeItemNumberRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Product>>> ((IRequest)request, "inventory", "product", "getProductByGlobalTradeItemNumber");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductDescriptors. The reply is an IList of int-keyed ProductDescriptor
        /// entries, while lookupProducts below returns a plain List of descriptors without keys.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, ProductDescriptor>>>> GetProductDescriptorsAsync(GetProductDescriptorsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, ProductDescriptor>>>>((IRequest)request, "inventory", "product", "getProductDescriptors");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductDescriptors with the same keyed IList reply.
        /// </summary>
        public Response<IList<KeyedResult<int, ProductDescriptor>>> GetProductDescriptors(GetProductDescriptorsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, ProductDescriptor>>>> ((IRequest)request, "inventory", "product", "getProductDescriptors");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductIds. The payload is an IList of int inside Response, with no KeyedResult
        /// wrapping.
        /// </summary>
        public Task<Response<IList<int>>> GetProductIdsAsync(GetProductIdsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<int>>>((IRequest)request, "inventory", "product", "getProductIds");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductIds. It returns the id list from Post, or logs and rethrows on
        /// failure.
        /// </summary>
        public Response<IList<int>> GetProductIds(GetProductIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<int>>> ((IRequest)request, "inventory", "product", "getProductIds");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductInfo, expecting one ProductInfo inside GetResult.
        /// getProductInfoByIdentifier has the same reply type.
        /// </summary>
        public Task<Response<GetResult<ProductInfo>>> GetProductInfoAsync(GetProductInfoRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ProductInfo>>>((IRequest)request, "inventory", "product", "getProductInfo");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductInfo, using the same action string and reply type as the async member
        /// above.
        /// </summary>
        public Response<GetResult<ProductInfo>> GetProductInfo(GetProductInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductInfo>>> ((IRequest)request, "inventory", "product", "getProductInfo");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductInfoByIdentifier. Only the request type and action name separate it from
        /// getProductInfo.
        /// </summary>
        public Task<Response<GetResult<ProductInfo>>> GetProductInfoByIdentifierAsync(GetProductInfoByIdentifierRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ProductInfo>>>((IRequest)request, "inventory", "product", "getProductInfoByIdentifier");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductInfoByIdentifier with log-and-rethrow around the Post call.
        /// </summary>
        public Response<GetResult<ProductInfo>> GetProductInfoByIdentifier(GetProductInfoByIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductInfo>>> ((IRequest)request, "inventory", "product", "getProductInfoByIdentifier");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductInfoLiteByIds. Here the envelope itself is ResponseList of int-keyed
        /// ProductInfoLite, not Response wrapping a list, so callers read it through ResponseList.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, ProductInfoLite>>> GetProductInfoLiteByIdsAsync(GetProductInfoLiteByIdsRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, ProductInfoLite>>>((IRequest)request, "inventory", "product", "getProductInfoLiteByIds");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductInfoLiteByIds. It returns the ResponseList from Post unchanged, or
        /// logs and rethrows.
        /// </summary>
        public ResponseList<KeyedResult<int, ProductInfoLite>> GetProductInfoLiteByIds(GetProductInfoLiteByIdsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, ProductInfoLite>>> ((IRequest)request, "inventory", "product", "getProductInfoLiteByIds");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductInfoLitePage, expecting Response&lt;ProductInfoLitePageResult&gt;.
        /// </summary>
        public Task<Response<ProductInfoLitePageResult>> GetProductInfoLitePageAsync(GetProductInfoLitePageRequest request)
        {
            var task = _httpSender.PostAsync<Response<ProductInfoLitePageResult>>((IRequest)request, "inventory", "product", "getProductInfoLitePage");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductInfoLitePage. A failure is logged as a warning, then rethrown.
        /// </summary>
        public Response<ProductInfoLitePageResult> GetProductInfoLitePage(GetProductInfoLitePageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ProductInfoLitePageResult>> ((IRequest)request, "inventory", "product", "getProductInfoLitePage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductInfoPage, expecting Response&lt;ProductInfoPageResult&gt;, the full-info
        /// counterpart of the lite page above by type.
        /// </summary>
        public Task<Response<ProductInfoPageResult>> GetProductInfoPageAsync(GetProductInfoPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<ProductInfoPageResult>>((IRequest)request, "inventory", "product", "getProductInfoPage");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductInfoPage with the same reply type as its async form.
        /// </summary>
        public Response<ProductInfoPageResult> GetProductInfoPage(GetProductInfoPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ProductInfoPageResult>> ((IRequest)request, "inventory", "product", "getProductInfoPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductInfos. The reply is an unkeyed IList of ProductInfo inside Response.
        /// </summary>
        public Task<Response<IList<ProductInfo>>> GetProductInfosAsync(GetProductInfosRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<ProductInfo>>>((IRequest)request, "inventory", "product", "getProductInfos");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductInfos. It returns Post's reply or logs and rethrows.
        /// </summary>
        public Response<IList<ProductInfo>> GetProductInfos(GetProductInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ProductInfo>>> ((IRequest)request, "inventory", "product", "getProductInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductInfosByIdentifiers, expecting ResponseList of string-keyed ProductInfo.
        /// getProductInfosBySupplierIdentifiers carries the same element type inside
        /// Response&lt;IList&lt;...&gt;&gt;, so the two envelopes are not interchangeable.
        /// </summary>
        public Task<ResponseList<KeyedResult<string, ProductInfo>>> GetProductInfosByIdentifiersAsync(GetProductInfosByIdentifiersRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<string, ProductInfo>>>((IRequest)request, "inventory", "product", "getProductInfosByIdentifiers");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductInfosByIdentifiers with the ResponseList envelope kept from the async
        /// form.
        /// </summary>
        public ResponseList<KeyedResult<string, ProductInfo>> GetProductInfosByIdentifiers(GetProductInfosByIdentifiersRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<string, ProductInfo>>> ((IRequest)request, "inventory", "product", "getProductInfosByIdentifiers");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductInfosByOrganizationalUnits. Each list entry is keyed by
        /// OrganizationalUnitToEntityKey, a type from the OrganizationalUnits contract namespace
        /// imported at the top.
        /// </summary>
        public Task<Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductInfo>>>> GetProductInfosByOrganizationalUnitsAsync(GetProductInfosByOrganizationalUnitsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductInfo>>>>((IRequest)request, "inventory", "product", "getProductInfosByOrganizationalUnits");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductInfosByOrganizationalUnits. It logs at warning level and rethrows if
        /// Post fails.
        /// </summary>
        public Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductInfo>>> GetProductInfosByOrganizationalUnits(GetProductInfosByOrganizationalUnitsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductInfo>>>> ((IRequest)request, "inventory", "product", "getProductInfosByOrganizationalUnits");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductInfosBySupplierIdentifiers, expecting Response wrapping an IList of
        /// string-keyed ProductInfo.
        /// </summary>
        public Task<Response<IList<KeyedResult<string, ProductInfo>>>> GetProductInfosBySupplierIdentifiersAsync(GetProductInfosBySupplierIdentifiersRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<string, ProductInfo>>>>((IRequest)request, "inventory", "product", "getProductInfosBySupplierIdentifiers");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductInfosBySupplierIdentifiers with the same
        /// Response&lt;IList&lt;...&gt;&gt; envelope.
        /// </summary>
        public Response<IList<KeyedResult<string, ProductInfo>>> GetProductInfosBySupplierIdentifiers(GetProductInfosBySupplierIdentifiersRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<string, ProductInfo>>>> ((IRequest)request, "inventory", "product", "getProductInfosBySupplierIdentifiers");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductInstanceTemplatesByProducts. The reply pairs int keys with
        /// ProductTemplate values in an IList.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, ProductTemplate>>>> GetProductInstanceTemplatesByProductsAsync(GetProductInstanceTemplatesByProductsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, ProductTemplate>>>>((IRequest)request, "inventory", "product", "getProductInstanceTemplatesByProducts");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductInstanceTemplatesByProducts. Post's typed reply is returned, and
        /// exceptions are logged and rethrown.
        /// </summary>
        public Response<IList<KeyedResult<int, ProductTemplate>>> GetProductInstanceTemplatesByProducts(GetProductInstanceTemplatesByProductsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, ProductTemplate>>>> ((IRequest)request, "inventory", "product", "getProductInstanceTemplatesByProducts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductLocationsByProductId, expecting one IList of ProductLocation inside
        /// GetResult rather than a keyed list.
        /// </summary>
        public Task<Response<GetResult<IList<ProductLocation>>>> GetProductLocationsByProductIdAsync(GetProductLocationsByProductIdRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<IList<ProductLocation>>>>((IRequest)request, "inventory", "product", "getProductLocationsByProductId");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductLocationsByProductId with the GetResult-wrapped list reply.
        /// </summary>
        public Response<GetResult<IList<ProductLocation>>> GetProductLocationsByProductId(GetProductLocationsByProductIdRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<IList<ProductLocation>>>> ((IRequest)request, "inventory", "product", "getProductLocationsByProductId");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductLocationsByProductIds. Each int-keyed entry of the ResponseList holds
        /// its own IList of ProductLocation, so the reply nests a list per key.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, IList<ProductLocation>>>> GetProductLocationsByProductIdsAsync(GetProductLocationsByProductIdsRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, IList<ProductLocation>>>>((IRequest)request, "inventory", "product", "getProductLocationsByProductIds");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductLocationsByProductIds, returning the same nested ResponseList from
        /// Post or logging and rethrowing.
        /// </summary>
        public ResponseList<KeyedResult<int, IList<ProductLocation>>> GetProductLocationsByProductIds(GetProductLocationsByProductIdsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, IList<ProductLocation>>>> ((IRequest)request, "inventory", "product", "getProductLocationsByProductIds");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductLoyaltyInfos, whose generic argument names the concrete List of
        /// int-keyed ProductLoyaltyInfo.
        /// </summary>
        public Task<Response<List<KeyedResult<int, ProductLoyaltyInfo>>>> GetProductLoyaltyInfosAsync(GetProductLoyaltyInfosRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<KeyedResult<int, ProductLoyaltyInfo>>>>((IRequest)request, "inventory", "product", "getProductLoyaltyInfos");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductLoyaltyInfos. The List-typed reply must stay in step with the
        /// interface member this implements.
        /// </summary>
        public Response<List<KeyedResult<int, ProductLoyaltyInfo>>> GetProductLoyaltyInfos(GetProductLoyaltyInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<int, ProductLoyaltyInfo>>>> ((IRequest)request, "inventory", "product", "getProductLoyaltyInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductMergeOperationPage, expecting
        /// Response&lt;ProductMergeOperationPageResult&gt;.
        /// </summary>
        public Task<Response<ProductMergeOperationPageResult>> GetProductMergeOperationPageAsync(GetProductMergeOperationPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<ProductMergeOperationPageResult>>((IRequest)request, "inventory", "product", "getProductMergeOperationPage");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductMergeOperationPage with the usual warning log and rethrow on failure.
        /// </summary>
        public Response<ProductMergeOperationPageResult> GetProductMergeOperationPage(GetProductMergeOperationPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ProductMergeOperationPageResult>> ((IRequest)request, "inventory", "product", "getProductMergeOperationPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductMergeOperations. The payload uses GetListResult of
        /// ProductMergeOperation, a different wrapper from the GetResult used by single-item calls.
        /// </summary>
        public Task<Response<GetListResult<ProductMergeOperation>>> GetProductMergeOperationsAsync(GetProductMergeOperationsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetListResult<ProductMergeOperation>>>((IRequest)request, "inventory", "product", "getProductMergeOperations");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductMergeOperations, returning the GetListResult reply from Post.
        /// </summary>
        public Response<GetListResult<ProductMergeOperation>> GetProductMergeOperations(GetProductMergeOperationsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<ProductMergeOperation>>> ((IRequest)request, "inventory", "product", "getProductMergeOperations");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductPage, expecting Response&lt;ProductPageResult&gt;.
        /// </summary>
        public Task<Response<ProductPageResult>> GetProductPageAsync(GetProductPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<ProductPageResult>>((IRequest)request, "inventory", "product", "getProductPage");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductPage. Exceptions from Post are logged at warning level and rethrown.
        /// </summary>
        public Response<ProductPageResult> GetProductPage(GetProductPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ProductPageResult>> ((IRequest)request, "inventory", "product", "getProductPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductPurchaseQuantitySettings, expecting one ProductPurchaseQuantitySettings
        /// inside GetResult. updateProductPurchaseQuantitySettings below posts to a separate
        /// action.
        /// </summary>
        public Task<Response<GetResult<ProductPurchaseQuantitySettings>>> GetProductPurchaseQuantitySettingsAsync(GetProductPurchaseQuantitySettingsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ProductPurchaseQuantitySettings>>>((IRequest)request, "inventory", "product", "getProductPurchaseQuantitySettings");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductPurchaseQuantitySettings with the GetResult-wrapped reply.
        /// </summary>
        public Response<GetResult<ProductPurchaseQuantitySettings>> GetProductPurchaseQuantitySettings(GetProductPurchaseQuantitySettingsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductPurchaseQuantitySettings>>> ((IRequest)request, "inventory", "product", "getProductPurchaseQuantitySettings");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProducts. The envelope is ResponseList of int-keyed Product.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, Product>>> GetProductsAsync(GetProductsRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, Product>>>((IRequest)request, "inventory", "product", "getProducts");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProducts. It returns the ResponseList from Post or logs and rethrows.
        /// </summary>
        public ResponseList<KeyedResult<int, Product>> GetProducts(GetProductsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, Product>>> ((IRequest)request, "inventory", "product", "getProducts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductsAccountingInfos. The reply is an IReadOnlyList of int-keyed
        /// ProductAccountingInfo.
        /// </summary>
        public Task<Response<IReadOnlyList<KeyedResult<int, ProductAccountingInfo>>>> GetProductsAccountingInfosAsync(GetProductsAccountingInfosRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<KeyedResult<int, ProductAccountingInfo>>>>((IRequest)request, "inventory", "product", "getProductsAccountingInfos");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductsAccountingInfos with the same read-only keyed list.
        /// </summary>
        public Response<IReadOnlyList<KeyedResult<int, ProductAccountingInfo>>> GetProductsAccountingInfos(GetProductsAccountingInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<KeyedResult<int, ProductAccountingInfo>>>> ((IRequest)request, "inventory", "product", "getProductsAccountingInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductSaleInformationTexts. Each int-keyed entry in the concrete List carries
        /// a string value.
        /// </summary>
        public Task<Response<List<KeyedResult<int, string>>>> GetProductSaleInformationTextsAsync(GetProductSaleInformationTextsRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<KeyedResult<int, string>>>>((IRequest)request, "inventory", "product", "getProductSaleInformationTexts");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductSaleInformationTexts. A Post failure is logged as a warning and
        /// rethrown.
        /// </summary>
        public Response<List<KeyedResult<int, string>>> GetProductSaleInformationTexts(GetProductSaleInformationTextsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<int, string>>>> ((IRequest)request, "inventory", "product", "getProductSaleInformationTexts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductsByIdentifiers, expecting ResponseList of string-keyed Product, the
        /// full-product counterpart by type of getProductInfosByIdentifiers.
        /// </summary>
        public Task<ResponseList<KeyedResult<string, Product>>> GetProductsByIdentifiersAsync(GetProductsByIdentifiersRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<string, Product>>>((IRequest)request, "inventory", "product", "getProductsByIdentifiers");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductsByIdentifiers with the same ResponseList envelope.
        /// </summary>
        public ResponseList<KeyedResult<string, Product>> GetProductsByIdentifiers(GetProductsByIdentifiersRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<string, Product>>> ((IRequest)request, "inventory", "product", "getProductsByIdentifiers");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductsCategoryInfos. Entries are keyed by OrganizationalUnitToEntityKey, like
        /// getProductInfosByOrganizationalUnits, but carry ProductCategoryInfo values.
        /// </summary>
        public Task<Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductCategoryInfo>>>> GetProductsCategoryInfosAsync(GetProductsCategoryInfosRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductCategoryInfo>>>>((IRequest)request, "inventory", "product", "getProductsCategoryInfos");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductsCategoryInfos, returning Post's reply or logging and rethrowing.
        /// </summary>
        public Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductCategoryInfo>>> GetProductsCategoryInfos(GetProductsCategoryInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductCategoryInfo>>>> ((IRequest)request, "inventory", "product", "getProductsCategoryInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductsCount. The payload is a single int wrapped in GetResult inside
        /// Response.
        /// </summary>
        public Task<Response<GetResult<int>>> GetProductsCountAsync(GetProductsCountRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<int>>>((IRequest)request, "inventory", "product", "getProductsCount");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductsCount with the GetResult&lt;int&gt; reply and the usual error
        /// handling.
        /// </summary>
        public Response<GetResult<int>> GetProductsCount(GetProductsCountRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<int>>> ((IRequest)request, "inventory", "product", "getProductsCount");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductsDiscountInfos. The reply is an IReadOnlyList of int-keyed
        /// ProductDiscountInfo.
        /// </summary>
        public Task<Response<IReadOnlyList<KeyedResult<int, ProductDiscountInfo>>>> GetProductsDiscountInfosAsync(GetProductsDiscountInfosRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<KeyedResult<int, ProductDiscountInfo>>>>((IRequest)request, "inventory", "product", "getProductsDiscountInfos");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductsDiscountInfos. Exceptions are logged at warning level and rethrown.
        /// </summary>
        public Response<IReadOnlyList<KeyedResult<int, ProductDiscountInfo>>> GetProductsDiscountInfos(GetProductsDiscountInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<KeyedResult<int, ProductDiscountInfo>>>> ((IRequest)request, "inventory", "product", "getProductsDiscountInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductsOverridableProperties, expecting ResponseList of int-keyed
        /// ProductOverridablePropertiesModel. updateProductsOverridableProperties at the end posts
        /// to a separate action.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, ProductOverridablePropertiesModel>>> GetProductsOverridablePropertiesAsync(GetProductsOverridablePropertiesRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, ProductOverridablePropertiesModel>>>((IRequest)request, "inventory", "product", "getProductsOverridableProperties");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductsOverridableProperties with the same ResponseList envelope.
        /// </summary>
        public ResponseList<KeyedResult<int, ProductOverridablePropertiesModel>> GetProductsOverridableProperties(GetProductsOverridablePropertiesRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, ProductOverridablePropertiesModel>>> ((IRequest)request, "inventory", "product", "getProductsOverridableProperties");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductsSearchTags. Each int-keyed entry of the concrete List holds an
        /// IReadOnlyList of SearchTag.
        /// </summary>
        public Task<Response<List<KeyedResult<int, IReadOnlyList<SearchTag>>>>> GetProductsSearchTagsAsync(GetProductsSearchTagsRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<KeyedResult<int, IReadOnlyList<SearchTag>>>>>((IRequest)request, "inventory", "product", "getProductsSearchTags");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductsSearchTags, returning the nested list reply from Post or logging and
        /// rethrowing.
        /// </summary>
        public Response<List<KeyedResult<int, IReadOnlyList<SearchTag>>>> GetProductsSearchTags(GetProductsSearchTagsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<int, IReadOnlyList<SearchTag>>>>> ((IRequest)request, "inventory", "product", "getProductsSearchTags");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductsWorkflowSettings. The reply is an IReadOnlyList of int-keyed
        /// ProductWorkflowSetting.
        /// </summary>
        public Task<Response<IReadOnlyList<KeyedResult<int, ProductWorkflowSetting>>>> GetProductsWorkflowSettingsAsync(GetProductsWorkflowSettingsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<KeyedResult<int, ProductWorkflowSetting>>>>((IRequest)request, "inventory", "product", "getProductsWorkflowSettings");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductsWorkflowSettings with the same reply type as its async form.
        /// </summary>
        public Response<IReadOnlyList<KeyedResult<int, ProductWorkflowSetting>>> GetProductsWorkflowSettings(GetProductsWorkflowSettingsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<KeyedResult<int, ProductWorkflowSetting>>>> ((IRequest)request, "inventory", "product", "getProductsWorkflowSettings");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductUsages. The ResponseList entries are keyed by int and hold EntityUsage
        /// parameterised with ProductUsageKind.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, EntityUsage<ProductUsageKind>>>> GetProductUsagesAsync(GetProductUsagesRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, EntityUsage<ProductUsageKind>>>>((IRequest)request, "inventory", "product", "getProductUsages");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductUsages. A failure in Post is logged as a warning, then rethrown.
        /// </summary>
        public ResponseList<KeyedResult<int, EntityUsage<ProductUsageKind>>> GetProductUsages(GetProductUsagesRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, EntityUsage<ProductUsageKind>>>> ((IRequest)request, "inventory", "product", "getProductUsages");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getProductVariantItems. It shares the reply type
        /// Response&lt;List&lt;ProductVariantItem&gt;&gt; with lookupProductVariantItems below.
        /// </summary>
        public Task<Response<List<ProductVariantItem>>> GetProductVariantItemsAsync(GetProductVariantItemsRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<ProductVariantItem>>>((IRequest)request, "inventory", "product", "getProductVariantItems");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getProductVariantItems, returning the List reply from Post.
        /// </summary>
        public Response<List<ProductVariantItem>> GetProductVariantItems(GetProductVariantItemsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<ProductVariantItem>>> ((IRequest)request, "inventory", "product", "getProductVariantItems");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getRelatedProducts. It returns concrete RelatedProduct items in an IList inside
        /// GetResult, unlike the interface-typed read-only list from getAllRelatedProducts.
        /// </summary>
        public Task<Response<GetResult<IList<RelatedProduct>>>> GetRelatedProductsAsync(GetRelatedProductsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<IList<RelatedProduct>>>>((IRequest)request, "inventory", "product", "getRelatedProducts");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getRelatedProducts with the GetResult-wrapped list and the usual
        /// log-and-rethrow.
        /// </summary>
        public Response<GetResult<IList<RelatedProduct>>> GetRelatedProducts(GetRelatedProductsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<IList<RelatedProduct>>>> ((IRequest)request, "inventory", "product", "getRelatedProducts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getRestockProductInfosPage, expecting
        /// Response&lt;RestockProductInfosPageResult&gt;.
        /// </summary>
        public Task<Response<RestockProductInfosPageResult>> GetRestockProductInfosPageAsync(GetRestockProductInfosPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<RestockProductInfosPageResult>>((IRequest)request, "inventory", "product", "getRestockProductInfosPage");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getRestockProductInfosPage. Exceptions from Post are logged at warning level
        /// and rethrown.
        /// </summary>
        public Response<RestockProductInfosPageResult> GetRestockProductInfosPage(GetRestockProductInfosPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<RestockProductInfosPageResult>> ((IRequest)request, "inventory", "product", "getRestockProductInfosPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getStockLocationsForProduct, expecting one StockLocationsModel inside GetResult.
        /// </summary>
        public Task<Response<GetResult<StockLocationsModel>>> GetStockLocationsForProductAsync(GetStockLocationsForProductRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<StockLocationsModel>>>((IRequest)request, "inventory", "product", "getStockLocationsForProduct");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getStockLocationsForProduct, returning Post's GetResult reply or logging and
        /// rethrowing.
        /// </summary>
        public Response<GetResult<StockLocationsModel>> GetStockLocationsForProduct(GetStockLocationsForProductRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StockLocationsModel>>> ((IRequest)request, "inventory", "product", "getStockLocationsForProduct");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getSupplierProductIdentifiers. The reply is an unkeyed IList of
        /// SupplierProductIdentifier.
        /// </summary>
        public Task<Response<IList<SupplierProductIdentifier>>> GetSupplierProductIdentifiersAsync(GetSupplierProductIdentifiersRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<SupplierProductIdentifier>>>((IRequest)request, "inventory", "product", "getSupplierProductIdentifiers");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getSupplierProductIdentifiers with the same IList reply.
        /// </summary>
        public Response<IList<SupplierProductIdentifier>> GetSupplierProductIdentifiers(GetSupplierProductIdentifiersRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<SupplierProductIdentifier>>> ((IRequest)request, "inventory", "product", "getSupplierProductIdentifiers");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async getUpdatedProductInfos, whose generic argument names a concrete List of
        /// ProductInfo, whereas getProductInfos uses IList.
        /// </summary>
        public Task<Response<List<ProductInfo>>> GetUpdatedProductInfosAsync(GetUpdatedProductInfosRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<ProductInfo>>>((IRequest)request, "inventory", "product", "getUpdatedProductInfos");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking getUpdatedProductInfos. A Post failure is logged as a warning and rethrown.
        /// </summary>
        public Response<List<ProductInfo>> GetUpdatedProductInfos(GetUpdatedProductInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<ProductInfo>>> ((IRequest)request, "inventory", "product", "getUpdatedProductInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async lookupInventory. The reply is a List of InventoryItemLookupResult inside Response.
        /// </summary>
        public Task<Response<List<InventoryItemLookupResult>>> LookupInventoryAsync(LookupInventoryRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<InventoryItemLookupResult>>>((IRequest)request, "inventory", "product", "lookupInventory");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking lookupInventory, returning Post's typed List reply or logging and rethrowing.
        /// </summary>
        public Response<List<InventoryItemLookupResult>> LookupInventory(LookupInventoryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<InventoryItemLookupResult>>> ((IRequest)request, "inventory", "product", "lookupInventory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async lookupProducts. It returns an unkeyed List of ProductDescriptor, in contrast to
        /// the int-keyed descriptors from getProductDescriptors.
        /// </summary>
        public Task<Response<List<ProductDescriptor>>> LookupProductsAsync(LookupProductsRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<ProductDescriptor>>>((IRequest)request, "inventory", "product", "lookupProducts");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking lookupProducts with the same List reply.
        /// </summary>
        public Response<List<ProductDescriptor>> LookupProducts(LookupProductsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<ProductDescriptor>>> ((IRequest)request, "inventory", "product", "lookupProducts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async lookupProductVariantItems. It has the same reply type as getProductVariantItems
        /// but posts its own request type to its own action.
        /// </summary>
        public Task<Response<List<ProductVariantItem>>> LookupProductVariantItemsAsync(LookupProductVariantItemsRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<ProductVariantItem>>>((IRequest)request, "inventory", "product", "lookupProductVariantItems");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking lookupProductVariantItems. Exceptions are logged at warning level and rethrown.
        /// </summary>
        public Response<List<ProductVariantItem>> LookupProductVariantItems(LookupProductVariantItemsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<ProductVariantItem>>> ((IRequest)request, "inventory", "product", "lookupProductVariantItems");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts a MergeProductCommand to mergeProduct and returns a task for
        /// Response&lt;MergeProductResult&gt;. Nothing is caught, so a failed merge shows up only
        /// when the task is awaited or when PostAsync throws.
        /// </summary>
        public Task<Response<MergeProductResult>> MergeProductAsync(MergeProductCommand command)
        {
            var task = _httpSender.PostAsync<Response<MergeProductResult>>((IRequest)command, "inventory", "product", "mergeProduct");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking mergeProduct. It returns the merge result from Post, or logs the exception text
        /// and rethrows the original.
        /// </summary>
        public Response<MergeProductResult> MergeProduct(MergeProductCommand command)
        {
            try
            {
                return _httpSender.Post<Response<MergeProductResult>> ((IRequest)command, "inventory", "product", "mergeProduct");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async updateProduct with an UpdateProductCommand, expecting the ProductUpdateResult
        /// reply shared with create and copy.
        /// </summary>
        public Task<Response<ProductUpdateResult>> UpdateProductAsync(UpdateProductCommand command)
        {
            var task = _httpSender.PostAsync<Response<ProductUpdateResult>>((IRequest)command, "inventory", "product", "updateProduct");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking updateProduct, using the same action and reply type as its async twin.
        /// </summary>
        public Response<ProductUpdateResult> UpdateProduct(UpdateProductCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ProductUpdateResult>> ((IRequest)command, "inventory", "product", "updateProduct");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async updateProductCostPrice, one of the Response&lt;Unit&gt; commands. It differs from
        /// updateProductsDefaultCostPrice in command type and action name.
        /// </summary>
        public Task<Response<Unit>> UpdateProductCostPriceAsync(UpdateProductCostPriceCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>((IRequest)command, "inventory", "product", "updateProductCostPrice");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking updateProductCostPrice. A Post failure is logged as a warning, then rethrown.
        /// </summary>
        public Response<Unit> UpdateProductCostPrice(UpdateProductCostPriceCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>> ((IRequest)command, "inventory", "product", "updateProductCostPrice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async updateProductPurchaseQuantitySettings, posting the command with
        /// Response&lt;Unit&gt; as the reply type.
        /// </summary>
        public Task<Response<Unit>> UpdateProductPurchaseQuantitySettingsAsync(UpdateProductPurchaseQuantitySettingsCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>((IRequest)command, "inventory", "product", "updateProductPurchaseQuantitySettings");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking updateProductPurchaseQuantitySettings, returning Post's Response&lt;Unit&gt; or
        /// logging and rethrowing.
        /// </summary>
        public Response<Unit> UpdateProductPurchaseQuantitySettings(UpdateProductPurchaseQuantitySettingsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>> ((IRequest)command, "inventory", "product", "updateProductPurchaseQuantitySettings");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async updateProductsDefaultCostPrice, another Response&lt;Unit&gt; command posted under
        /// the same "inventory" and "product" segments.
        /// </summary>
        public Task<Response<Unit>> UpdateProductsDefaultCostPriceAsync(UpdateProductsDefaultCostPriceCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>((IRequest)command, "inventory", "product", "updateProductsDefaultCostPrice");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking updateProductsDefaultCostPrice with the same action string and reply type as
        /// the async form.
        /// </summary>
        public Response<Unit> UpdateProductsDefaultCostPrice(UpdateProductsDefaultCostPriceCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>> ((IRequest)command, "inventory", "product", "updateProductsDefaultCostPrice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async updateProductsOverridableProperties. It posts the command with
        /// Response&lt;Unit&gt; as the reply type and hands back the sender's task.
        /// </summary>
        public Task<Response<Unit>> UpdateProductsOverridablePropertiesAsync(UpdateProductsOverridablePropertiesCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>((IRequest)command, "inventory", "product", "updateProductsOverridableProperties");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking updateProductsOverridableProperties. Like every blocking member here, it logs
        /// any exception from Post at warning level and rethrows it unchanged.
        /// </summary>
        public Response<Unit> UpdateProductsOverridableProperties(UpdateProductsOverridablePropertiesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>> ((IRequest)command, "inventory", "product", "updateProductsOverridableProperties");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
