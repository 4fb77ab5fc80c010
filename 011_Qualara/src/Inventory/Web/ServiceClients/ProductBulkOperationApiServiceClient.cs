using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.BulkOperations.Models;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;


namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// ProductBulkOperation web service client.
    /// </summary>
    internal class ProductBulkOperationApiServiceClient :
        WebClient<IProductBulkOperationApiServiceAsyncClient>,
        IProductBulkOperationApiServiceAsyncClient, IProductBulkOperationApiServiceClient
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductBulkOperationApiServiceClient" /> class.
        /// </summary>
        /// <param name="config">The WebClientConfiguration contains the configuration for this Web client.</param>
        /// <param name="log">The log.</param>
        /// <param name="httpSender">The HttpSender.</param>
        public ProductBulkOperationApiServiceClient(WebClientConfiguration config,
            ILog<ProductBulkOperationApiServiceClient> log, IHttpSender httpSender) :
            base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service returns this instance, so the async interface exposed by the base client is
        /// served by these same methods.
        /// </summary>
        public override IProductBulkOperationApiServiceAsyncClient Service => this;


        #region Public methods (async & sync)

        /// <summary>
        /// Creates the BulkAddProductLocationToProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CreateBulkOperationResult>> BulkAddProductLocationToProductsAsync(
            BulkAddProductLocationToProductsCommand command)
        {
            // Each async method returns the sender's task directly without awaiting, so exceptions
            // are not caught or logged here and reach the caller when the task is awaited.
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "bulkAddProductLocationToProducts");
        }

        /// <summary>
        /// Creates the BulkAddProductLocationToProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CreateBulkOperationResult> BulkAddProductLocationToProducts(
            BulkAddProductLocationToProductsCommand command)
        {
            // Every sync method follows one pattern: post, and on any exception log its full text
            // as a warning, then rethrow with the original stack kept by a bare throw.
            try
            {
                // The route is inventory/productBulkOperation followed by the action name; the
                // async and sync forms of each operation must use the same action string or they
                // will reach different endpoints.
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "bulkAddProductLocationToProducts");
            }
            catch (System.Exception ex)
            {
                // Logging here does not handle the failure; the same exception still propagates to
                // the caller.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the BulkAddSearchTagsToProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CreateBulkOperationResult>> BulkAddSearchTagsToProductsAsync(
            BulkAddSearchTagsToProductsCommand command)
        {
            // The action segment is the method name in camel case, here
            // bulkAddSearchTagsToProducts, the same convention as every other route in this class.
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "bulkAddSearchTagsToProducts");
        }

        /// <summary>
        /// Creates the BulkAddSearchTagsToProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CreateBulkOperationResult> BulkAddSearchTagsToProducts(
            BulkAddSearchTagsToProductsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "bulkAddSearchTagsToProducts");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the BulkAddUsedProductLocationsToProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CreateBulkOperationResult>> BulkAddUsedProductLocationsToProductsAsync(
            BulkAddUsedProductLocationsToProductsCommand command)
        {
            // The result is CreateBulkOperationResult, which the caller can use to follow or
            // cancel the started operation through the status and cancel calls below.
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "bulkAddUsedProductLocationsToProducts");
        }

        /// <summary>
        /// Creates the BulkAddUsedProductLocationsToProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CreateBulkOperationResult> BulkAddUsedProductLocationsToProducts(
            BulkAddUsedProductLocationsToProductsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "bulkAddUsedProductLocationsToProducts");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the BulkClearIntervalProductSalesPricesForOrganizationalUnit bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CreateBulkOperationResult>> BulkClearIntervalProductSalesPricesForOrganizationalUnitAsync(
            BulkClearIntervalProductSalesPricesForOrganizationalUnitCommand command)
        {
            // The action name is long and spelled out in full; it must match the service route
            // exactly, including OrganizationalUnit.
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "bulkClearIntervalProductSalesPricesForOrganizationalUnit");
        }

        /// <summary>
        /// Creates the BulkClearIntervalProductSalesPricesForOrganizationalUnit bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CreateBulkOperationResult> BulkClearIntervalProductSalesPricesForOrganizationalUnit(
            BulkClearIntervalProductSalesPricesForOrganizationalUnitCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "bulkClearIntervalProductSalesPricesForOrganizationalUnit");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the BulkClearProductSalesPrices bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CreateBulkOperationResult>> BulkClearProductSalesPricesAsync(
            BulkClearProductSalesPricesCommand command)
        {
            // Only the async form skips logging; a change to error handling must be made in both
            // forms to keep them consistent.
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "bulkClearProductSalesPrices");
        }

        /// <summary>
        /// Creates the BulkClearProductSalesPrices bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CreateBulkOperationResult> BulkClearProductSalesPrices(
            BulkClearProductSalesPricesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "bulkClearProductSalesPrices");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the BulkCopyProductSalesPrices bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CreateBulkOperationResult>> BulkCopyProductSalesPricesAsync(
            BulkCopyProductSalesPricesCommand command)
        {
            // Like every creating call here, this posts the command and returns what the service
            // sends back about the new bulk operation.
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "bulkCopyProductSalesPrices");
        }

        /// <summary>
        /// Creates the BulkCopyProductSalesPrices bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CreateBulkOperationResult> BulkCopyProductSalesPrices(
            BulkCopyProductSalesPricesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "bulkCopyProductSalesPrices");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the BulkDeleteProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CreateBulkOperationResult>> BulkDeleteProductsAsync(BulkDeleteProductsCommand command)
        {
            // Deleting and disabling have separate routes, and there is also a combined
            // createDeleteOrDisableProductBulkOperation route further down.
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "bulkDeleteProducts");
        }

        /// <summary>
        /// Creates the BulkDeleteProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CreateBulkOperationResult> BulkDeleteProducts(BulkDeleteProductsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "bulkDeleteProducts");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the BulkDisableProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CreateBulkOperationResult>> BulkDisableProductsAsync(BulkDisableProductsCommand command)
        {
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "bulkDisableProducts");
        }

        /// <summary>
        /// Creates the BulkDisableProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CreateBulkOperationResult> BulkDisableProducts(BulkDisableProductsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "bulkDisableProducts");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the BulkEnableProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CreateBulkOperationResult>> BulkEnableProductsAsync(BulkEnableProductsCommand command)
        {
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "bulkEnableProducts");
        }

        /// <summary>
        /// Creates the BulkEnableProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CreateBulkOperationResult> BulkEnableProducts(BulkEnableProductsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "bulkEnableProducts");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the BulkMarkProductsPhasedOut bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CreateBulkOperationResult>> BulkMarkProductsPhasedOutAsync(
            BulkMarkProductsPhasedOutCommand command)
        {
            // The command object is sent as the POST body; the route carries no identifiers.
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "bulkMarkProductsPhasedOut");
        }

        /// <summary>
        /// Creates the BulkMarkProductsPhasedOut bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CreateBulkOperationResult> BulkMarkProductsPhasedOut(
            BulkMarkProductsPhasedOutCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "bulkMarkProductsPhasedOut");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the BulkRemoveSearchTagsFromProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CreateBulkOperationResult>> BulkRemoveSearchTagsFromProductsAsync(
            BulkRemoveSearchTagsFromProductsCommand command)
        {
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "bulkRemoveSearchTagsFromProducts");
        }

        /// <summary>
        /// Creates the BulkRemoveSearchTagsFromProducts bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CreateBulkOperationResult> BulkRemoveSearchTagsFromProducts(
            BulkRemoveSearchTagsFromProductsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "bulkRemoveSearchTagsFromProducts");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the BulkSetCurrentSalesPriceType bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CreateBulkOperationResult>> BulkSetCurrentSalesPriceTypeAsync(
            BulkSetCurrentSalesPriceTypeCommand command)
        {
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "bulkSetCurrentSalesPriceType");
        }

        /// <summary>
        /// Creates the BulkSetCurrentSalesPriceType bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CreateBulkOperationResult> BulkSetCurrentSalesPriceType(
            BulkSetCurrentSalesPriceTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "bulkSetCurrentSalesPriceType");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the BulkToggleIntervalSalesPriceIsApplicable bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CreateBulkOperationResult>> BulkToggleIntervalSalesPriceIsApplicableAsync(
            BulkToggleIntervalSalesPriceIsApplicableCommand command)
        {
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "bulkToggleIntervalSalesPriceIsApplicable");
        }

        /// <summary>
        /// Creates the BulkToggleIntervalSalesPriceIsApplicable bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CreateBulkOperationResult> BulkToggleIntervalSalesPriceIsApplicable(
            BulkToggleIntervalSalesPriceIsApplicableCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "bulkToggleIntervalSalesPriceIsApplicable");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the cancel product bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Task<Response<CancelBulkOperationResult>> CancelProductBulkOperationAsync(
            CancelProductBulkOperationCommand command)
        {
            // Cancelling returns CancelBulkOperationResult, not CreateBulkOperationResult, so its
            // response type differs from the creating calls.
            return _httpSender.PostAsync<Response<CancelBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "cancelProductBulkOperation");
        }

        /// <summary>
        /// Creates the cancel product bulk operation.
        /// </summary>
        /// <param name="command">The api request.</param>
        public Response<CancelBulkOperationResult> CancelProductBulkOperation(
            CancelProductBulkOperationCommand command)
        {
            try
            {
                // The cancel request also goes through POST to the productBulkOperation route,
                // with cancelProductBulkOperation as the action.
                return _httpSender.Post<Response<CancelBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "cancelProductBulkOperation");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Create delete or disable product bulk operation.
        /// </summary>
        /// <param name="command">The api command.</param>
        public Task<Response<CreateBulkOperationResult>> CreateDeleteOrDisableProductBulkOperationAsync(
            CreateDeleteOrDisableProductBulkOperationCommand command)
        {
            // This command goes to createDeleteOrDisableProductBulkOperation, a route apart from
            // both bulkDeleteProducts and bulkDisableProducts.
            return _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "inventory",
                "productBulkOperation", "createDeleteOrDisableProductBulkOperation");
        }

        /// <summary>
        /// Create delete or disable product bulk operation.
        /// </summary>
        /// <param name="command">The api command.</param>
        public Response<CreateBulkOperationResult> CreateDeleteOrDisableProductBulkOperation(
            CreateDeleteOrDisableProductBulkOperationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "inventory",
                    "productBulkOperation", "createDeleteOrDisableProductBulkOperation");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets the operation status async.
        /// </summary>
        /// <param name="request">The api request.</param>
        public Task<Response<Core.Contract.Api.Response.Result.GetResult<BulkOperationStatus>>> GetProductBulkOperationStatusAsync(
            GetProductBulkOperationStatusRequest request)
        {
            // The status type is written with its full namespace,
            // Core.Contract.Api.Response.Result.GetResult, while Response comes from the using
            // directive.
            return _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.GetResult<BulkOperationStatus>>>(request, "inventory",
                "productBulkOperation", "getProductBulkOperationStatus");
        }

        /// <summary>
        /// Gets the operation status sync.
        /// </summary>
        /// <param name="request">The api request.</param>
        public Response<Core.Contract.Api.Response.Result.GetResult<BulkOperationStatus>> GetProductBulkOperationStatus(GetProductBulkOperationStatusRequest request)
        {
            try
            {
                // Reading the status is a POST like the others, so it travels the same sender path
                // and follows the same log-and-rethrow rule in its sync form.
                return _httpSender.Post<Response<Core.Contract.Api.Response.Result.GetResult<BulkOperationStatus>>>(request, "inventory",
                    "productBulkOperation", "getProductBulkOperationStatus");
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
