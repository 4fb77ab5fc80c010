/*
 * Sends the webshop module's WooSync operations to a remote API over HTTP and registers the
 * module's web clients with the dependency container. WooSyncApiServiceClient gives every
 * operation a task-returning member and a blocking member. Each of those posts its request or
 * command through the inherited IHttpSender to the route segments "webShop", "wooSync" and the
 * operation name. The blocking members log any exception as a warning and rethrow it, while the
 * task-returning ones hand back the sender's task unawaited. ModuleInit then maps six client
 * classes, this one included, onto the service types that consumers resolve from the container.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Threading.Tasks;

namespace Qualara.WebShop.Web.ServiceClients
{
    // ***Api client implementations***
    // ********************************
    internal class WooSyncApiServiceClient : WebClient<IWooSyncApiServiceAsyncClient>,
        IWooSyncApiServiceAsyncClient,
        IWooSyncApiServiceClient
    {
        /// <summary>
        /// Only forwards config, the typed logger and the sender to the WebClient base, which
        /// supplies the _httpSender and _log fields every operation below uses.
        /// </summary>
        public WooSyncApiServiceClient(WebClientConfiguration config, ILog<WooSyncApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        { }

        /// <summary>
        /// Exposes this instance itself as the async interface, so the base type's Service property
        /// leads straight back to the Async members of this class.
        /// </summary>
        public override IWooSyncApiServiceAsyncClient Service => this;

        /// <summary>
        /// Each Async member returns the task straight from PostAsync; exceptions are left to the
        /// awaiting caller and are not logged in this class.
        /// </summary>
        public Task<Response<WooSyncProductInfo>> GetProductSyncInfoAsync(GetProductSyncInfoRequest request)
        {
            var response = _httpSender.PostAsync<Response<WooSyncProductInfo>>(request, "webShop", "wooSync", "getProductSyncInfo");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Blocking form of the same route; the try block exists only to record the failure before
        /// it propagates, and the result is returned unchanged.
        /// </summary>
        public Response<WooSyncProductInfo> GetProductSyncInfo(GetProductSyncInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<WooSyncProductInfo>>(request, "webShop", "wooSync", "getProductSyncInfo");
            }
            catch (System.Exception ex)
            {
                // ex.ToString() includes the exception type, message, inner exceptions and stack
                // trace, giving the warning the full failure detail.
                _log.Warn(ex.ToString());
                // A bare throw keeps the original exception and stack trace, so callers see
                // exactly what the sender raised; nothing is swallowed or wrapped.
                throw;
            }
        }

        /// <summary>
        /// Paged read of sales-order callbacks; it is posted, like every operation in this class,
        /// with the page request as the posted object.
        /// </summary>
        public Task<Response<WooSalesOrderCallbackPageResult>> GetSalesOrderCallbackPageAsync(GetSalesOrderCallbackPageRequest request)
        {
            var response = _httpSender.PostAsync<Response<WooSalesOrderCallbackPageResult>>(request, "webShop", "wooSync", "getSalesOrderCallbackPage");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<WooSalesOrderCallbackPageResult> GetSalesOrderCallbackPage(GetSalesOrderCallbackPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<WooSalesOrderCallbackPageResult>>(request, "webShop", "wooSync", "getSalesOrderCallbackPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Operation history comes back a page at a time as a WooSyncOperationPageResult inside the
        /// Response.
        /// </summary>
        public Task<Response<WooSyncOperationPageResult>> GetWooSyncOperationPageAsync(GetWooSyncOperationPageRequest request)
        {
            var response = _httpSender.PostAsync<Response<WooSyncOperationPageResult>>(request, "webShop", "wooSync", "getWooSyncOperationPage");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<WooSyncOperationPageResult> GetWooSyncOperationPage(GetWooSyncOperationPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<WooSyncOperationPageResult>>(request, "webShop", "wooSync", "getWooSyncOperationPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Progress is fetched by posting a fresh request each time; this client keeps no state
        /// between calls, so repeated polling issues a new POST per call.
        /// </summary>
        public Task<Response<WooSyncOperationProgressResult>> GetWooSyncOperationProgressAsync(GetWooSyncOperationProgressRequest request)
        {
            var response = _httpSender.PostAsync<Response<WooSyncOperationProgressResult>>(request, "webShop", "wooSync", "getWooSyncOperationProgress");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<WooSyncOperationProgressResult> GetWooSyncOperationProgress(GetWooSyncOperationProgressRequest request)
        {
            try
            {
                return _httpSender.Post<Response<WooSyncOperationProgressResult>>(request, "webShop", "wooSync", "getWooSyncOperationProgress");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Webhook registration returns a RegisterWebhooksResult, passed back inside the Response
        /// without inspection.
        /// </summary>
        public Task<Response<RegisterWebhooksResult>> RegisterWebhooksAsync(RegisterWebhooksCommand command)
        {
            var response = _httpSender.PostAsync<Response<RegisterWebhooksResult>>(command, "webShop", "wooSync", "registerWebhooks");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<RegisterWebhooksResult> RegisterWebhooks(RegisterWebhooksCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RegisterWebhooksResult>>(command, "webShop", "wooSync", "registerWebhooks");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reimport yields Response&lt;Unit&gt;, so there is no payload type to read, only the
        /// Response itself.
        /// </summary>
        public Task<Response<Unit>> ReimportWooSalesOrdersAsync(ReimportWooSalesOrdersCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "webShop", "wooSync", "reimportWooSalesOrders");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> ReimportWooSalesOrders(ReimportWooSalesOrdersCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "webShop", "wooSync", "reimportWooSalesOrders");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// A retry of a failed sales-order flow reports back through
        /// RetryFailedSalesOrderFlowResult rather than Unit.
        /// </summary>
        public Task<Response<RetryFailedSalesOrderFlowResult>> RetryFailedSalesOrderFlowAsync(RetryFailedSalesOrderFlowCommand command)
        {
            var response = _httpSender.PostAsync<Response<RetryFailedSalesOrderFlowResult>>(command, "webShop", "wooSync", "retryFailedSalesOrderFlow");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<RetryFailedSalesOrderFlowResult> RetryFailedSalesOrderFlow(RetryFailedSalesOrderFlowCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RetryFailedSalesOrderFlowResult>>(command, "webShop", "wooSync", "retryFailedSalesOrderFlow");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// StartWooOrdersSync and StartWooProductsStockSync both return Response&lt;Unit&gt;,
        /// whereas StartWooSync further down returns a StartWooSyncResult; callers must not treat
        /// the three start operations alike.
        /// </summary>
        public Task<Response<Unit>> StartWooOrdersSyncAsync(StartWooOrdersSyncCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "webShop", "wooSync", "startWooOrdersSync");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> StartWooOrdersSync(StartWooOrdersSyncCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "webShop", "wooSync", "startWooOrdersSync");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> StartWooProductsStockSyncAsync(StartWooProductsStockSyncCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "webShop", "wooSync", "startWooProductsStockSync");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> StartWooProductsStockSync(StartWooProductsStockSyncCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "webShop", "wooSync", "startWooProductsStockSync");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts to startWooSync; its typed StartWooSyncResult is the only start operation here
        /// that returns data beyond the Response itself.
        /// </summary>
        public Task<Response<StartWooSyncResult>> StartWooSyncAsync(StartWooSyncCommand command)
        {
            var response = _httpSender.PostAsync<Response<StartWooSyncResult>>(command, "webShop", "wooSync", "startWooSync");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<StartWooSyncResult> StartWooSync(StartWooSyncCommand command)
        {
            try
            {
                return _httpSender.Post<Response<StartWooSyncResult>>(command, "webShop", "wooSync", "startWooSync");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Single-product sync returns a WooProductSyncResult; route and type must match
        /// SyncProduct below.
        /// </summary>
        public Task<Response<WooProductSyncResult>> SyncProductAsync(SyncProductCommand command)
        {
            var response = _httpSender.PostAsync<Response<WooProductSyncResult>>(command, "webShop", "wooSync", "syncProduct");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Last blocking member, with the same log-and-rethrow handling; a new operation needs both
        /// halves sharing one route name.
        /// </summary>
        public Response<WooProductSyncResult> SyncProduct(SyncProductCommand command)
        {
            try
            {
                return _httpSender.Post<Response<WooProductSyncResult>>(command, "webShop", "wooSync", "syncProduct");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }

    // ******************************
    // ***Module DI initialization***
    // ******************************
    internal class ModuleInit : IModuleRegistrar
    {
        /// <summary>
        /// Registers four service types per client, the IWebClient wrapper and the plain interface
        /// for both the async and the blocking contract, and all four resolve to one implementation
        /// class.
        /// </summary>
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
            // A consumer asking for any of these four requisitions types gets
            // WebshopRequisitionsApiServiceClient.
            registry.Register<IWebClient<IWebshopRequisitionsApiServiceAsyncClient>, WebshopRequisitionsApiServiceClient>();
            registry.Register<IWebshopRequisitionsApiServiceAsyncClient, WebshopRequisitionsApiServiceClient>();
            registry.Register<IWebClient<IWebshopRequisitionsApiServiceClient>, WebshopRequisitionsApiServiceClient>();
            registry.Register<IWebshopRequisitionsApiServiceClient, WebshopRequisitionsApiServiceClient>();

            // Same four-way mapping for WebshopApiServiceClient; each later group repeats the
            // pattern for its own class.
            registry.Register<IWebClient<IWebshopApiServiceAsyncClient>, WebshopApiServiceClient>();
            registry.Register<IWebshopApiServiceAsyncClient, WebshopApiServiceClient>();
            registry.Register<IWebClient<IWebshopApiServiceClient>, WebshopApiServiceClient>();
            registry.Register<IWebshopApiServiceClient, WebshopApiServiceClient>();

            registry.Register<IWebClient<IWebshopCategoryApiServiceAsyncClient>, WebshopCategoryApiServiceClient>();
            registry.Register<IWebshopCategoryApiServiceAsyncClient, WebshopCategoryApiServiceClient>();
            registry.Register<IWebClient<IWebshopCategoryApiServiceClient>, WebshopCategoryApiServiceClient>();
            registry.Register<IWebshopCategoryApiServiceClient, WebshopCategoryApiServiceClient>();

            registry.Register<IWebClient<IShopifySettingsApiServiceAsyncClient>, ShopifySettingsApiServiceClient>();
            registry.Register<IShopifySettingsApiServiceAsyncClient, ShopifySettingsApiServiceClient>();
            registry.Register<IWebClient<IShopifySettingsApiServiceClient>, ShopifySettingsApiServiceClient>();
            registry.Register<IShopifySettingsApiServiceClient, ShopifySettingsApiServiceClient>();

            registry.Register<IWebClient<IShopifySyncApiServiceAsyncClient>, ShopifySyncApiServiceClient>();
            registry.Register<IShopifySyncApiServiceAsyncClient, ShopifySyncApiServiceClient>();
            registry.Register<IWebClient<IShopifySyncApiServiceClient>, ShopifySyncApiServiceClient>();
            registry.Register<IShopifySyncApiServiceClient, ShopifySyncApiServiceClient>();

            // The WooSync group binds WooSyncApiServiceClient, defined above, which derives from
            // WebClient<IWooSyncApiServiceAsyncClient> and implements both the async and the
            // blocking interface.
            registry.Register<IWebClient<IWooSyncApiServiceAsyncClient>, WooSyncApiServiceClient>();
            registry.Register<IWooSyncApiServiceAsyncClient, WooSyncApiServiceClient>();
            registry.Register<IWebClient<IWooSyncApiServiceClient>, WooSyncApiServiceClient>();
            // No lifetime is passed to Register here, so each mapping uses whatever default the
            // registry applies.
            registry.Register<IWooSyncApiServiceClient, WooSyncApiServiceClient>();
        }
    }
}
