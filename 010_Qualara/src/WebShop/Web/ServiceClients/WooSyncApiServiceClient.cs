/*
 * A typed HTTP client for the WooCommerce sync API. Every operation has an async method that
 * returns the Task from the sender's PostAsync, and a blocking method that calls Post. Both forms
 * post the request or command with the route segments webShop, wooSync and the operation name. The
 * blocking methods catch any exception, write its full text to the log at warning level and
 * rethrow it, while the async methods add no handling. ModuleInit binds this class, and five other
 * client classes, to their sync, async and IWebClient interfaces in the container.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;


namespace Qualara.WebShop.Web.ServiceClients
{
    /// <summary>
    /// Derives from WebClient of the async interface and implements both the async and sync client
    /// interfaces, so one object answers either form of every call.
    /// </summary>
    internal class WooSyncApiServiceClient : WebClient<IWooSyncApiServiceAsyncClient>, IWooSyncApiServiceAsyncClient, IWooSyncApiServiceClient
    {
        /// <summary>
        /// Hands the configuration, logger and HTTP sender to the base class; the methods below use
        /// the inherited _httpSender and _log.
        /// </summary>
        public WooSyncApiServiceClient(WebClientConfiguration config, ILog<WooSyncApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance, since the class itself implements IWooSyncApiServiceAsyncClient.
        /// </summary>
        public override IWooSyncApiServiceAsyncClient Service => this;

        /// <summary>
        /// Posts the request with the segments webShop, wooSync, getProductSyncInfo and hands back
        /// the sender's task; nothing here catches or logs a failure.
        /// </summary>
        public Task<Response<WooSyncProductInfo>> GetProductSyncInfoAsync(GetProductSyncInfoRequest request)
        {
            var task = _httpSender.PostAsync<Response<WooSyncProductInfo>>(request, "webShop", "wooSync", "getProductSyncInfo");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The blocking form of the same call. An exception from Post is logged through
        /// ex.ToString(), which includes the type, message, inner exceptions and stack trace, and
        /// is then rethrown.
        /// </summary>
        public Response<WooSyncProductInfo> GetProductSyncInfo(GetProductSyncInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<WooSyncProductInfo>>(request, "webShop", "wooSync", "getProductSyncInfo");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                // A bare throw keeps the original stack trace, whereas throw ex would reset it to
                // this line.
                throw;
            }
        }

        /// <summary>
        /// Posts a GetSalesOrderCallbackPageRequest under the getSalesOrderCallbackPage segment and
        /// returns the response task directly.
        /// </summary>
        public Task<Response<WooSalesOrderCallbackPageResult>> GetSalesOrderCallbackPageAsync(GetSalesOrderCallbackPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<WooSalesOrderCallbackPageResult>>(request, "webShop", "wooSync", "getSalesOrderCallbackPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Whatever Response Post returns is passed back as is; only thrown exceptions reach the
        /// catch and get logged.
        /// </summary>
        public Response<WooSalesOrderCallbackPageResult> GetSalesOrderCallbackPage(GetSalesOrderCallbackPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<WooSalesOrderCallbackPageResult>>(request, "webShop", "wooSync", "getSalesOrderCallbackPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async form for getWooSyncOperationPage; any failure surfaces to the awaiting caller
        /// without a log entry from this class.
        /// </summary>
        public Task<Response<WooSyncOperationPageResult>> GetWooSyncOperationPageAsync(GetWooSyncOperationPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<WooSyncOperationPageResult>>(request, "webShop", "wooSync", "getWooSyncOperationPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form for getWooSyncOperationPage, with the same log-and-rethrow pattern as the
        /// other blocking methods.
        /// </summary>
        public Response<WooSyncOperationPageResult> GetWooSyncOperationPage(GetWooSyncOperationPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<WooSyncOperationPageResult>>(request, "webShop", "wooSync", "getWooSyncOperationPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts a GetWooSyncOperationProgressRequest and returns the typed progress-result task
        /// unchanged.
        /// </summary>
        public Task<Response<WooSyncOperationProgressResult>> GetWooSyncOperationProgressAsync(GetWooSyncOperationProgressRequest request)
        {
            var task = _httpSender.PostAsync<Response<WooSyncOperationProgressResult>>(request, "webShop", "wooSync", "getWooSyncOperationProgress");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking progress lookup; the warning is written before the exception propagates, so
        /// every thrown failure leaves one log entry here.
        /// </summary>
        public Response<WooSyncOperationProgressResult> GetWooSyncOperationProgress(GetWooSyncOperationProgressRequest request)
        {
            try
            {
                return _httpSender.Post<Response<WooSyncOperationProgressResult>>(request, "webShop", "wooSync", "getWooSyncOperationProgress");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sends a RegisterWebhooksCommand. From here on the methods post commands rather than
        /// requests, still through the same sender calls.
        /// </summary>
        public Task<Response<RegisterWebhooksResult>> RegisterWebhooksAsync(RegisterWebhooksCommand command)
        {
            var task = _httpSender.PostAsync<Response<RegisterWebhooksResult>>(command, "webShop", "wooSync", "registerWebhooks");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking webhook registration; a failure is logged at warning level, not error, and the
        /// exception still reaches the caller.
        /// </summary>
        public Response<RegisterWebhooksResult> RegisterWebhooks(RegisterWebhooksCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RegisterWebhooksResult>>(command, "webShop", "wooSync", "registerWebhooks");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The result type is Response&lt;Unit&gt;, so a successful call carries no data beyond the
        /// response wrapper.
        /// </summary>
        public Task<Response<Unit>> ReimportWooSalesOrdersAsync(ReimportWooSalesOrdersCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "webShop", "wooSync", "reimportWooSalesOrders");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of reimportWooSalesOrders with the shared catch, log and rethrow steps.
        /// </summary>
        public Response<Unit> ReimportWooSalesOrders(ReimportWooSalesOrdersCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "webShop", "wooSync", "reimportWooSalesOrders");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts a RetryFailedSalesOrderFlowCommand and returns a task typed to
        /// RetryFailedSalesOrderFlowResult.
        /// </summary>
        public Task<Response<RetryFailedSalesOrderFlowResult>> RetryFailedSalesOrderFlowAsync(RetryFailedSalesOrderFlowCommand command)
        {
            var task = _httpSender.PostAsync<Response<RetryFailedSalesOrderFlowResult>>(command, "webShop", "wooSync", "retryFailedSalesOrderFlow");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking retry call; the log message is only the exception text and includes no command
        /// data.
        /// </summary>
        public Response<RetryFailedSalesOrderFlowResult> RetryFailedSalesOrderFlow(RetryFailedSalesOrderFlowCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RetryFailedSalesOrderFlowResult>>(command, "webShop", "wooSync", "retryFailedSalesOrderFlow");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async start of the orders sync; the Unit result carries no data.
        /// </summary>
        public Task<Response<Unit>> StartWooOrdersSyncAsync(StartWooOrdersSyncCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "webShop", "wooSync", "startWooOrdersSync");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking start of the orders sync, logging and rethrowing any exception from Post.
        /// </summary>
        public Response<Unit> StartWooOrdersSync(StartWooOrdersSyncCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "webShop", "wooSync", "startWooOrdersSync");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Async start of the products stock sync under the startWooProductsStockSync segment, with
        /// a Unit result.
        /// </summary>
        public Task<Response<Unit>> StartWooProductsStockSyncAsync(StartWooProductsStockSyncCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "webShop", "wooSync", "startWooProductsStockSync");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking stock sync start; the catch takes every exception type, so none bypasses the
        /// warning log.
        /// </summary>
        public Response<Unit> StartWooProductsStockSync(StartWooProductsStockSyncCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "webShop", "wooSync", "startWooProductsStockSync");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts a StartWooSyncCommand and, unlike the other start methods, expects a
        /// StartWooSyncResult payload rather than Unit.
        /// </summary>
        public Task<Response<StartWooSyncResult>> StartWooSyncAsync(StartWooSyncCommand command)
        {
            var task = _httpSender.PostAsync<Response<StartWooSyncResult>>(command, "webShop", "wooSync", "startWooSync");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of startWooSync, following the same try, log and rethrow steps.
        /// </summary>
        public Response<StartWooSyncResult> StartWooSync(StartWooSyncCommand command)
        {
            try
            {
                return _httpSender.Post<Response<StartWooSyncResult>>(command, "webShop", "wooSync", "startWooSync");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts a SyncProductCommand under the syncProduct segment and returns a
        /// WooProductSyncResult task.
        /// </summary>
        public Task<Response<WooProductSyncResult>> SyncProductAsync(SyncProductCommand command)
        {
            var task = _httpSender.PostAsync<Response<WooProductSyncResult>>(command, "webShop", "wooSync", "syncProduct");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking single-product sync; an exception is logged and rethrown, and a returned
        /// response is passed through unchanged.
        /// </summary>
        public Response<WooProductSyncResult> SyncProduct(SyncProductCommand command)
        {
            try
            {
                return _httpSender.Post<Response<WooProductSyncResult>>(command, "webShop", "wooSync", "syncProduct");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Registers this module's client classes with the container. Each of the six classes gets four
    /// bindings: IWebClient of its async interface, the async interface, IWebClient of its sync
    /// interface and the sync interface.
    /// </summary>
    internal class ModuleInit : Qualara.Core.Contract.App.IModuleRegistrar
    {
        /// <summary>
        /// Dropping one line leaves that interface without a binding from this registrar, so adding
        /// a client means adding all four lines.
        /// </summary>
        public void RegisterComponents(Qualara.Core.Contract.App.IQualaraAppContainerRegistry registry)
        {
            registry.Register<IWebClient<IWebshopRequisitionsApiServiceAsyncClient>, WebshopRequisitionsApiServiceClient>();
            registry.Register<IWebshopRequisitionsApiServiceAsyncClient, WebshopRequisitionsApiServiceClient>();
            registry.Register<IWebClient<IWebshopRequisitionsApiServiceClient>, WebshopRequisitionsApiServiceClient>();
            registry.Register<IWebshopRequisitionsApiServiceClient, WebshopRequisitionsApiServiceClient>();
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
            // WooSyncApiServiceClient is bound under all four of its interfaces, so code asking
            // for either the sync or the async form is given this class.
            registry.Register<IWebClient<IWooSyncApiServiceAsyncClient>, WooSyncApiServiceClient>();
            registry.Register<IWooSyncApiServiceAsyncClient, WooSyncApiServiceClient>();
            registry.Register<IWebClient<IWooSyncApiServiceClient>, WooSyncApiServiceClient>();
            registry.Register<IWooSyncApiServiceClient, WooSyncApiServiceClient>();
        }
    }
}
