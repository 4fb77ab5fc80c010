/*
 * Forwards each point-of-sale facade operation to a remote service through the injected HTTP
 * sender, and offers every operation both as a task-returning method and as a blocking one. Each
 * pair sends the same command or request object with the same three route segments: "pos",
 * "pointOfSaleFacade" and the operation name in camel case. Each returns the sender's typed
 * Response unchanged. The blocking variants log any thrown exception as a warning and then rethrow
 * it, while the task-returning variants hand back the sender's task and log nothing. The class
 * holds no state of its own, and no call order between operations is enforced here.
 */
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;

using Qualara.Core.Contract.WebClient;

using Qualara.Core.Contract.Api.Response.Result;





namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// One instance acts as the base's generic client, as the async interface and as the blocking
    /// interface, so a caller that resolves either interface reaches the same sender and logger.
    /// </summary>
    internal class PointOfSaleFacadeApiServiceClient : WebClient<IPointOfSaleFacadeApiServiceAsyncClient>, IPointOfSaleFacadeApiServiceAsyncClient, IPointOfSaleFacadeApiServiceClient
    {
        /// <summary>
        /// The sender and logger passed here are the ones every operation below works through; this
        /// class declares no fields of its own.
        /// </summary>
        public PointOfSaleFacadeApiServiceClient(WebClientConfiguration config, ILog<PointOfSaleFacadeApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        #region IPointOfSaleFacadeApiServiceAsyncClient

        /// <summary>
        /// Returns the instance itself, so code that gets the async interface through Service
        /// receives the same object that also implements the blocking interface.
        /// </summary>
        public override IPointOfSaleFacadeApiServiceAsyncClient Service => this;

        /// <summary>
        /// Returns the sender's task without awaiting it, so no state machine is built here and a
        /// failure inside the task reaches the caller only when it awaits. Unlike the blocking
        /// twin, this method writes no log entry.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> AssignSaleReceiptAsync(AssignSaleReceiptCommand command)
        {
            // These segments must stay identical to those in AssignSaleReceipt below. In every
            // method here the last segment is the method name without Async, starting with a
            // lower-case letter.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "pos", "pointOfSaleFacade", "assignSaleReceipt");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Blocks the calling thread until Post returns. The Response is passed back without
        /// inspection, so a failure reported inside it rather than thrown is not logged here.
        /// </summary>
        public Response<Unit> AssignSaleReceipt(AssignSaleReceiptCommand command)
        {
            // Only exceptions thrown out of Post reach the catch below.
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "pointOfSaleFacade", "assignSaleReceipt");

                return response;
            }
            catch (System.Exception e)
            {
                // e.ToString() puts the exception type, message, inner exceptions and stack trace
                // into the warning, not just the message.
                _log.Warn(e.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so the
                // caller still sees the failure and logging is only a side effect.
                throw;
            }
        }

        /// <summary>
        /// The type argument Response&lt;BarCodeScanResult&gt; tells the sender what to produce. It
        /// must match the blocking twin and the interface signature.
        /// </summary>
        public System.Threading.Tasks.Task<Response<BarCodeScanResult>> BarcodeScanAsync(BarcodeScanCommand command)
        {
            var response = _httpSender.PostAsync<Response<BarCodeScanResult>>(command, "pos", "pointOfSaleFacade", "barcodeScan");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// The catch takes System.Exception, so every exception type from Post takes the same
        /// log-and-rethrow path.
        /// </summary>
        public Response<BarCodeScanResult> BarcodeScan(BarcodeScanCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<BarCodeScanResult>>(command, "pos", "pointOfSaleFacade", "barcodeScan");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The payload type is Unit, which is shared with several other command operations here.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> CancelCardReaderOperationAsync(CancelCardReaderOperationCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "pos", "pointOfSaleFacade", "cancelCardReaderOperation");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Cancel, Complete and ConfirmAbort for the card reader post to separate routes. Nothing
        /// in this class checks or enforces an order between them.
        /// </summary>
        public Response<Unit> CancelCardReaderOperation(CancelCardReaderOperationCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "pointOfSaleFacade", "cancelCardReaderOperation");

                return response;
            }
            catch (System.Exception e)
            {
                // Logged as a warning, not an error, even though the exception still propagates to
                // the caller.
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Takes a request rather than a command, but the sender receives it the same way, as the
        /// body posted to the named route.
        /// </summary>
        public System.Threading.Tasks.Task<Response<CheckPosSecurityCodeResultCode>> CheckPosSecurityCodeAsync(CheckPosSecurityCodeRequest request)
        {
            var response = _httpSender.PostAsync<Response<CheckPosSecurityCodeResultCode>>(request, "pos", "pointOfSaleFacade", "checkPosSecurityCode");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// No validation or null check happens here, so a null request goes straight to Post.
        /// </summary>
        public Response<CheckPosSecurityCodeResultCode> CheckPosSecurityCode(CheckPosSecurityCodeRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<CheckPosSecurityCodeResultCode>>(request, "pos", "pointOfSaleFacade", "checkPosSecurityCode");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The caller sees exactly the sender's task, including its faulted or cancelled state.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> CompleteCardReaderOperationAsync(CompleteCardReaderOperationCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "pos", "pointOfSaleFacade", "completeCardReaderOperation");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Mirrors CompleteCardReaderOperationAsync: same command type, same route, same
        /// Response&lt;Unit&gt;. The two differ only in blocking and in logging.
        /// </summary>
        public Response<Unit> CompleteCardReaderOperation(CompleteCardReaderOperationCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "pointOfSaleFacade", "completeCardReaderOperation");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// This is a separate route from completeCardReaderOperation and takes its own command
        /// type, even though the names are similar.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> CompleteCashRegisterOperationAsync(CompleteCashRegisterOperationCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "pos", "pointOfSaleFacade", "completeCashRegisterOperation");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// A thrown exception is logged once here and then propagates, so a caller that also logs
        /// it will record it twice.
        /// </summary>
        public Response<Unit> CompleteCashRegisterOperation(CompleteCashRegisterOperationCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "pointOfSaleFacade", "completeCashRegisterOperation");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The task-returning counterpart of the ConfirmAbort route, with the same segments as the
        /// blocking method below.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> ConfirmAbortCardReaderOperationAsync(ConfirmAbortCardReaderOperationCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "pos", "pointOfSaleFacade", "confirmAbortCardReaderOperation");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// For example, if Post throws, the catch writes e.ToString() as a warning and the same
        /// exception object leaves this method. If Post returns, the Response goes back untouched.
        /// </summary>
        public Response<Unit> ConfirmAbortCardReaderOperation(ConfirmAbortCardReaderOperationCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "pointOfSaleFacade", "confirmAbortCardReaderOperation");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Like BarcodeScan, this scan pair posts a command and expects a typed result rather than
        /// Unit.
        /// </summary>
        public System.Threading.Tasks.Task<Response<CprCardScanResult>> CprCardScanAsync(CprCardScanCommand command)
        {
            var response = _httpSender.PostAsync<Response<CprCardScanResult>>(command, "pos", "pointOfSaleFacade", "cprCardScan");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Same route and result type as CprCardScanAsync; only the blocking call and the logging
        /// differ.
        /// </summary>
        public Response<CprCardScanResult> CprCardScan(CprCardScanCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<CprCardScanResult>>(command, "pos", "pointOfSaleFacade", "cprCardScan");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The result type is CreateSaleForeignCurrencyPaymentResultCode rather than Unit, so the
        /// outcome comes back as that code inside the Response.
        /// </summary>
        public System.Threading.Tasks.Task<Response<CreateSaleForeignCurrencyPaymentResultCode>> CreateSaleForeignCurrencyPaymentAsync(CreateSaleForeignCurrencyPaymentCommand command)
        {
            var response = _httpSender.PostAsync<Response<CreateSaleForeignCurrencyPaymentResultCode>>(command, "pos", "pointOfSaleFacade", "createSaleForeignCurrencyPayment");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Nothing is retried here: a failed post is logged and rethrown once, so whether to repeat
        /// a payment call is up to the caller.
        /// </summary>
        public Response<CreateSaleForeignCurrencyPaymentResultCode> CreateSaleForeignCurrencyPayment(CreateSaleForeignCurrencyPaymentCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<CreateSaleForeignCurrencyPaymentResultCode>>(command, "pos", "pointOfSaleFacade", "createSaleForeignCurrencyPayment");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The payload is the concrete List&lt;int&gt;, while GetBestSellingProducts uses IList.
        /// Changing either type also means changing the interface signatures, which must match.
        /// </summary>
        public System.Threading.Tasks.Task<Response<System.Collections.Generic.List<int>>> GetActorGroupIdsByActorIdAsync(GetActorGroupIdsByActorIdRequest request)
        {
            var response = _httpSender.PostAsync<Response<System.Collections.Generic.List<int>>>(request, "pos", "pointOfSaleFacade", "getActorGroupIdsByActorId");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// The list is returned as the sender produced it, with no sorting or de-duplication here.
        /// </summary>
        public Response<System.Collections.Generic.List<int>> GetActorGroupIdsByActorId(GetActorGroupIdsByActorIdRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<System.Collections.Generic.List<int>>>(request, "pos", "pointOfSaleFacade", "getActorGroupIdsByActorId");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The element type ProductSaleStatisticItem and the IList wrapper must stay identical in
        /// the type argument, the return type and the blocking twin.
        /// </summary>
        public System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<ProductSaleStatisticItem>>> GetBestSellingProductsAsync(GetBestSellingProductsRequest request)
        {
            var response = _httpSender.PostAsync<Response<System.Collections.Generic.IList<ProductSaleStatisticItem>>>(request, "pos", "pointOfSaleFacade", "getBestSellingProducts");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Posts the request even though the operation only reads data, just as every Get operation
        /// here does.
        /// </summary>
        public Response<System.Collections.Generic.IList<ProductSaleStatisticItem>> GetBestSellingProducts(GetBestSellingProductsRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<System.Collections.Generic.IList<ProductSaleStatisticItem>>>(request, "pos", "pointOfSaleFacade", "getBestSellingProducts");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Shares its payload type, Response&lt;List&lt;int&gt;&gt;, with
        /// GetActorGroupIdsByActorId, but uses a separate route and request type.
        /// </summary>
        public System.Threading.Tasks.Task<Response<System.Collections.Generic.List<int>>> GetConnectedAgentProfileIdsAsync(GetConnectedAgentProfileIdsRequest request)
        {
            var response = _httpSender.PostAsync<Response<System.Collections.Generic.List<int>>>(request, "pos", "pointOfSaleFacade", "getConnectedAgentProfileIds");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Same route and payload type as the async version above.
        /// </summary>
        public Response<System.Collections.Generic.List<int>> GetConnectedAgentProfileIds(GetConnectedAgentProfileIdsRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<System.Collections.Generic.List<int>>>(request, "pos", "pointOfSaleFacade", "getConnectedAgentProfileIds");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The request type names the dashboard tab lookup; this method only forwards it and does
        /// not read any field of it.
        /// </summary>
        public System.Threading.Tasks.Task<Response<CustomProductsData>> GetCustomProductsDataByProductDashboardTabIdAsync(GetCustomProductsDataByProductDashboardTabIdRequest request)
        {
            var response = _httpSender.PostAsync<Response<CustomProductsData>>(request, "pos", "pointOfSaleFacade", "getCustomProductsDataByProductDashboardTabId");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Returns Response&lt;CustomProductsData&gt; straight from Post.
        /// </summary>
        public Response<CustomProductsData> GetCustomProductsDataByProductDashboardTabId(GetCustomProductsDataByProductDashboardTabIdRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<CustomProductsData>>(request, "pos", "pointOfSaleFacade", "getCustomProductsDataByProductDashboardTabId");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns the metadata payload directly inside Response, with no GetResult layer.
        /// </summary>
        public System.Threading.Tasks.Task<Response<PointOfSaleMetadata>> GetPointOfSaleMetadataAsync(GetPointOfSaleMetadataRequest request)
        {
            var response = _httpSender.PostAsync<Response<PointOfSaleMetadata>>(request, "pos", "pointOfSaleFacade", "getPointOfSaleMetadata");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Blocking counterpart of GetPointOfSaleMetadataAsync, with the same route segments.
        /// </summary>
        public Response<PointOfSaleMetadata> GetPointOfSaleMetadata(GetPointOfSaleMetadataRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<PointOfSaleMetadata>>(request, "pos", "pointOfSaleFacade", "getPointOfSaleMetadata");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// This operation and the two sale-report operations below wrap their payload in GetResult
        /// inside Response, so callers unwrap two layers.
        /// </summary>
        public System.Threading.Tasks.Task<Response<GetResult<PointOfSalesPreferences>>> GetPointOfSalesPreferencesAsync(GetPointOfSalesPreferencesRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<PointOfSalesPreferences>>>(request, "pos", "pointOfSaleFacade", "getPointOfSalesPreferences");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// The nested type Response&lt;GetResult&lt;PointOfSalesPreferences&gt;&gt; must match the
        /// async version exactly.
        /// </summary>
        public Response<GetResult<PointOfSalesPreferences>> GetPointOfSalesPreferences(GetPointOfSalesPreferencesRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<GetResult<PointOfSalesPreferences>>>(request, "pos", "pointOfSaleFacade", "getPointOfSalesPreferences");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The full three-level type, Response of GetResult of IList of SaleReportPreferencesModel,
        /// appears in the type argument and in the return type, and the two must agree.
        /// </summary>
        public System.Threading.Tasks.Task<Response<GetResult<System.Collections.Generic.IList<SaleReportPreferencesModel>>>> GetSaleReportPreferencesModelsAsync(GetSaleReportPreferencesModelsRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<System.Collections.Generic.IList<SaleReportPreferencesModel>>>>(request, "pos", "pointOfSaleFacade", "getSaleReportPreferencesModels");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Same nested payload as the async method above; an edit to one must be made to both.
        /// </summary>
        public Response<GetResult<System.Collections.Generic.IList<SaleReportPreferencesModel>>> GetSaleReportPreferencesModels(GetSaleReportPreferencesModelsRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<GetResult<System.Collections.Generic.IList<SaleReportPreferencesModel>>>>(request, "pos", "pointOfSaleFacade", "getSaleReportPreferencesModels");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the preferences-models call above, the payload inside GetResult is a single
        /// SaleReportsModel, not a list.
        /// </summary>
        public System.Threading.Tasks.Task<Response<GetResult<SaleReportsModel>>> GetSaleReportsModelAsync(GetSaleReportsModelRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<SaleReportsModel>>>(request, "pos", "pointOfSaleFacade", "getSaleReportsModel");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Blocking counterpart, with the same route and nested GetResult payload.
        /// </summary>
        public Response<GetResult<SaleReportsModel>> GetSaleReportsModel(GetSaleReportsModelRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<GetResult<SaleReportsModel>>>(request, "pos", "pointOfSaleFacade", "getSaleReportsModel");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike GetPointOfSalesPreferences, this preferences call returns its payload directly in
        /// Response with no GetResult layer.
        /// </summary>
        public System.Threading.Tasks.Task<Response<SaleScreenPreferences>> GetSaleScreenPreferencesAsync(GetSaleScreenPreferencesRequest request)
        {
            var response = _httpSender.PostAsync<Response<SaleScreenPreferences>>(request, "pos", "pointOfSaleFacade", "getSaleScreenPreferences");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Returns the SaleScreenPreferences response without inspecting it.
        /// </summary>
        public Response<SaleScreenPreferences> GetSaleScreenPreferences(GetSaleScreenPreferencesRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<SaleScreenPreferences>>(request, "pos", "pointOfSaleFacade", "getSaleScreenPreferences");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Whatever page selection the request carries is posted as is; this method adds no paging
        /// of its own.
        /// </summary>
        public System.Threading.Tasks.Task<Response<SalePagedResult>> GetSalesPageAsync(GetSalesPageRequest request)
        {
            var response = _httpSender.PostAsync<Response<SalePagedResult>>(request, "pos", "pointOfSaleFacade", "getSalesPage");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Returns one SalePagedResult per call. Fetching several pages means calling this method
        /// several times.
        /// </summary>
        public Response<SalePagedResult> GetSalesPage(GetSalesPageRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<SalePagedResult>>(request, "pos", "pointOfSaleFacade", "getSalesPage");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Each entry pairs an int key with a SaleState through KeyedResult. The list is returned
        /// without sorting or de-duplication here.
        /// </summary>
        public System.Threading.Tasks.Task<Response<System.Collections.Generic.List<KeyedResult<int,SaleState>>>> GetSaleStatesAsync(GetSaleStatesRequest request)
        {
            var response = _httpSender.PostAsync<Response<System.Collections.Generic.List<KeyedResult<int,SaleState>>>>(request, "pos", "pointOfSaleFacade", "getSaleStates");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Same List&lt;KeyedResult&lt;int,SaleState&gt;&gt; payload as the async version.
        /// </summary>
        public Response<System.Collections.Generic.List<KeyedResult<int,SaleState>>> GetSaleStates(GetSaleStatesRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<System.Collections.Generic.List<KeyedResult<int,SaleState>>>>(request, "pos", "pointOfSaleFacade", "getSaleStates");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// This is the only operation here that calls GetStreamAsync instead of PostAsync. The
        /// sender gets no type argument and returns Response&lt;IStreamWithMetadata&gt;, so the
        /// payload is a stream with metadata rather than a model type.
        /// </summary>
        public System.Threading.Tasks.Task<Response<IStreamWithMetadata>> GetUpdateMsiAsync(GetUpdateMsiRequest request)
        {
            var response = _httpSender.GetStreamAsync(request, "pos", "pointOfSaleFacade", "getUpdateMsi");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Calls GetStream with the same route segments. The stream inside the returned Response
        /// goes to the caller as is, and this method neither reads nor disposes it.
        /// </summary>
        public Response<IStreamWithMetadata> GetUpdateMsi(GetUpdateMsiRequest request)
        {
            try
            {
                var response = _httpSender.GetStream(request, "pos", "pointOfSaleFacade", "getUpdateMsi");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns Response&lt;InitAgentResult&gt;, a typed result, unlike the agent notify
        /// commands, which return Unit.
        /// </summary>
        public System.Threading.Tasks.Task<Response<InitAgentResult>> InitAgentAsync(InitAgentCommand command)
        {
            var response = _httpSender.PostAsync<Response<InitAgentResult>>(command, "pos", "pointOfSaleFacade", "initAgent");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Blocking counterpart of InitAgentAsync, with the same command type and route.
        /// </summary>
        public Response<InitAgentResult> InitAgent(InitAgentCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<InitAgentResult>>(command, "pos", "pointOfSaleFacade", "initAgent");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns an IList of KeyedResult entries, each pairing an int key with a
        /// HandleInProgressPaymentResultCode. MarkSaleInProgressPaymentsAsCompleted uses the same
        /// result type.
        /// </summary>
        public System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<KeyedResult<int,HandleInProgressPaymentResultCode>>>> MarkSaleInProgressPaymentsAsCancelledAsync(MarkSaleInProgressPaymentsAsCancelledCommand command)
        {
            var response = _httpSender.PostAsync<Response<System.Collections.Generic.IList<KeyedResult<int,HandleInProgressPaymentResultCode>>>>(command, "pos", "pointOfSaleFacade", "markSaleInProgressPaymentsAsCancelled");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// A thrown exception fails the whole call. Per-entry outcomes exist only when Post
        /// returns, and they come back in the keyed list.
        /// </summary>
        public Response<System.Collections.Generic.IList<KeyedResult<int,HandleInProgressPaymentResultCode>>> MarkSaleInProgressPaymentsAsCancelled(MarkSaleInProgressPaymentsAsCancelledCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<System.Collections.Generic.IList<KeyedResult<int,HandleInProgressPaymentResultCode>>>>(command, "pos", "pointOfSaleFacade", "markSaleInProgressPaymentsAsCancelled");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Same result type as the cancelled variant, but a different command type and route
        /// segment.
        /// </summary>
        public System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<KeyedResult<int,HandleInProgressPaymentResultCode>>>> MarkSaleInProgressPaymentsAsCompletedAsync(MarkSaleInProgressPaymentsAsCompletedCommand command)
        {
            var response = _httpSender.PostAsync<Response<System.Collections.Generic.IList<KeyedResult<int,HandleInProgressPaymentResultCode>>>>(command, "pos", "pointOfSaleFacade", "markSaleInProgressPaymentsAsCompleted");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Blocking twin; the keyed list is passed back without looking at individual result codes.
        /// </summary>
        public Response<System.Collections.Generic.IList<KeyedResult<int,HandleInProgressPaymentResultCode>>> MarkSaleInProgressPaymentsAsCompleted(MarkSaleInProgressPaymentsAsCompletedCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<System.Collections.Generic.IList<KeyedResult<int,HandleInProgressPaymentResultCode>>>>(command, "pos", "pointOfSaleFacade", "markSaleInProgressPaymentsAsCompleted");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Cleared and Sat post to separate routes, and this class does not track which of the two
        /// was sent last.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> NotifyAgentAppStatusClearedAsync(NotifyAgentAppStatusClearedCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "pos", "pointOfSaleFacade", "notifyAgentAppStatusCleared");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Returns Response&lt;Unit&gt;, so the response carries no typed payload beyond Unit.
        /// </summary>
        public Response<Unit> NotifyAgentAppStatusCleared(NotifyAgentAppStatusClearedCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "pointOfSaleFacade", "notifyAgentAppStatusCleared");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Counterpart of NotifyAgentAppStatusCleared, with its own command type and route segment.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> NotifyAgentAppStatusSatAsync(NotifyAgentAppStatusSatCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "pos", "pointOfSaleFacade", "notifyAgentAppStatusSat");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Same log-and-rethrow handling as every blocking method here.
        /// </summary>
        public Response<Unit> NotifyAgentAppStatusSat(NotifyAgentAppStatusSatCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "pointOfSaleFacade", "notifyAgentAppStatusSat");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts the item-change notification and returns the sender's task unchanged.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> NotifySaleItemChangedAsync(NotifySaleItemChangedCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "pos", "pointOfSaleFacade", "notifySaleItemChanged");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// No batching or de-duplication happens here: each call makes one post.
        /// </summary>
        public Response<Unit> NotifySaleItemChanged(NotifySaleItemChangedCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "pointOfSaleFacade", "notifySaleItemChanged");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Registration is a single post with a Unit payload. Calling it twice simply posts twice,
        /// since this class keeps no record of registration.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> RegisterAppInstanceAsync(RegisterAppInstanceCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "pos", "pointOfSaleFacade", "registerAppInstance");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Blocking counterpart of RegisterAppInstanceAsync.
        /// </summary>
        public Response<Unit> RegisterAppInstance(RegisterAppInstanceCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "pointOfSaleFacade", "registerAppInstance");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Among the card-reader commands, this one returns a typed result,
        /// RegisterCardReaderOperationFailedResult, where the others return Unit.
        /// </summary>
        public System.Threading.Tasks.Task<Response<RegisterCardReaderOperationFailedResult>> RegisterCardReaderOperationFailedAsync(RegisterCardReaderOperationFailedCommand command)
        {
            var response = _httpSender.PostAsync<Response<RegisterCardReaderOperationFailedResult>>(command, "pos", "pointOfSaleFacade", "registerCardReaderOperationFailed");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// The result type must match the async version and the interface.
        /// </summary>
        public Response<RegisterCardReaderOperationFailedResult> RegisterCardReaderOperationFailed(RegisterCardReaderOperationFailedCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<RegisterCardReaderOperationFailedResult>>(command, "pos", "pointOfSaleFacade", "registerCardReaderOperationFailed");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Forwards the signature-check command with a Unit payload.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> RequestCheckCardSignatureAsync(RequestCheckCardSignatureCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "pos", "pointOfSaleFacade", "requestCheckCardSignature");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Blocking counterpart, with the same route segments.
        /// </summary>
        public Response<Unit> RequestCheckCardSignature(RequestCheckCardSignatureCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "pointOfSaleFacade", "requestCheckCardSignature");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Like the other card-reader calls, this status update is a single post, with no ordering
        /// check against Complete or Cancel.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> UpdateCardReaderOperationStatusAsync(UpdateCardReaderOperationStatusCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "pos", "pointOfSaleFacade", "updateCardReaderOperationStatus");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Last blocking wrapper in the region. It follows the same shape, with Post inside a try,
        /// a warning log and a bare rethrow.
        /// </summary>
        public Response<Unit> UpdateCardReaderOperationStatus(UpdateCardReaderOperationStatusCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "pointOfSaleFacade", "updateCardReaderOperationStatus");

                return response;
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        #endregion
    }
}
