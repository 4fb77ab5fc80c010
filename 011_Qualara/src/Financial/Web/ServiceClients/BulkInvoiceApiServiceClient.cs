/*
 * Exposes the bulk-invoice operations of the financial API as one client object, with a blocking
 * method and a task-returning method for each operation. Each method passes its command or request
 * object to the IHttpSender as a POST and returns the typed Response<T> that the sender gives
 * back. The endpoint is always named by three strings: "financial", "bulkInvoice", and the
 * operation name in camel case. The blocking methods log any exception as a warning and then
 * rethrow it, while the async methods return the sender's task as is. The class declares no fields
 * of its own, so nothing here ties one call to another and the methods can be called in any order.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// One instance implements both the async and the blocking interface. The class is internal, so
    /// code in other assemblies can only reach it through those interfaces or the base type.
    /// </summary>
    internal class BulkInvoiceApiServiceClient : WebClient<IBulkInvoiceApiServiceAsyncClient>, IBulkInvoiceApiServiceAsyncClient, IBulkInvoiceApiServiceClient
    {
        /// <summary>
        /// The constructor only forwards configuration, log and sender to the base class; nothing
        /// else is set up here.
        /// </summary>
        public BulkInvoiceApiServiceClient(WebClientConfiguration config, ILog<BulkInvoiceApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service returns this same instance, typed as the async interface. A caller going through
        /// Service and one holding the client directly end up in the same methods.
        /// </summary>
        public override IBulkInvoiceApiServiceAsyncClient Service => this;

        /// <summary>
        /// Every operation is sent as a POST, reads included, with the command or request as the
        /// first argument to the sender.
        /// </summary>
        public Task<Response<BookAndSendInvoicesResult>> BookAndSendInvoicesAsync(BookAndSendInvoicesCommand command)
        {
            var task = _httpSender.PostAsync<Response<BookAndSendInvoicesResult>>(command, "financial", "bulkInvoice", "bookAndSendInvoices");
            task.ConfigureAwait(false);
            // The task is returned without being awaited, so this method adds no logging of its
            // own. A fault in the task is seen by whoever awaits it, unlike the blocking method
            // below, which logs it first.
            return task;
        }

        public Response<BookAndSendInvoicesResult> BookAndSendInvoices(BookAndSendInvoicesCommand command)
        {
            // The try/catch exists only to log. Any exception from the sender is written at Warn
            // level using its full ToString text, which includes type, message and stack trace.
            try
            {
                return _httpSender.Post<Response<BookAndSendInvoicesResult>>(command, "financial", "bulkInvoice", "bookAndSendInvoices");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                // A bare throw rethrows the same exception object with its original stack trace.
                // Writing throw exception here would reset the trace to this line.
                throw;
            }
        }

        public Task<Response<BulkInvoiceSalesOrdersResult>> BulkInvoiceSalesOrdersAsync(BulkInvoiceSalesOrdersCommand command)
        {
            var task = _httpSender.PostAsync<Response<BulkInvoiceSalesOrdersResult>>(command, "financial", "bulkInvoice", "bulkInvoiceSalesOrders");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// This uses the same log-and-rethrow pattern as BookAndSendInvoices. The caller still
        /// receives the exception and must handle it; the warning is only a record.
        /// </summary>
        public Response<BulkInvoiceSalesOrdersResult> BulkInvoiceSalesOrders(BulkInvoiceSalesOrdersCommand command)
        {
            try
            {
                return _httpSender.Post<Response<BulkInvoiceSalesOrdersResult>>(command, "financial", "bulkInvoice", "bulkInvoiceSalesOrders");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// This operation takes a request type rather than a command type, but the call is
        /// otherwise identical. The result comes back as
        /// CheckBulkInvoiceSalesOrdersRequisitionsResult inside the Response.
        /// </summary>
        public Task<Response<CheckBulkInvoiceSalesOrdersRequisitionsResult>> CheckBulkInvoiceSalesOrdersRequisitionsAsync(CheckBulkInvoiceSalesOrdersRequisitionsRequest request)
        {
            var task = _httpSender.PostAsync<Response<CheckBulkInvoiceSalesOrdersRequisitionsResult>>(request, "financial", "bulkInvoice", "checkBulkInvoiceSalesOrdersRequisitions");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CheckBulkInvoiceSalesOrdersRequisitionsResult> CheckBulkInvoiceSalesOrdersRequisitions(CheckBulkInvoiceSalesOrdersRequisitionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CheckBulkInvoiceSalesOrdersRequisitionsResult>>(request, "financial", "bulkInvoice", "checkBulkInvoiceSalesOrdersRequisitions");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The payload is a list of KeyedResult&lt;int, BulkInvoiceSalesOrdersRequisition&gt;.
        /// IList is written with its full System.Collections.Generic namespace because that
        /// namespace is not imported at the top of the file.
        /// </summary>
        public Task<Response<System.Collections.Generic.IList<KeyedResult<int, BulkInvoiceSalesOrdersRequisition>>>> GetBulkInvoiceSalesOrdersRequisitionsAsync(GetBulkInvoiceSalesOrdersRequisitionsRequest request)
        {
            var task = _httpSender.PostAsync<Response<System.Collections.Generic.IList<KeyedResult<int, BulkInvoiceSalesOrdersRequisition>>>>(request, "financial", "bulkInvoice", "getBulkInvoiceSalesOrdersRequisitions");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<System.Collections.Generic.IList<KeyedResult<int, BulkInvoiceSalesOrdersRequisition>>> GetBulkInvoiceSalesOrdersRequisitions(GetBulkInvoiceSalesOrdersRequisitionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.Collections.Generic.IList<KeyedResult<int, BulkInvoiceSalesOrdersRequisition>>>>(request, "financial", "bulkInvoice", "getBulkInvoiceSalesOrdersRequisitions");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The state type is spelled out with its Qualara.Core.Contract.WorkQueues namespace, since
        /// that namespace is not imported either. Apart from the generic argument and the operation
        /// string, this call matches the requisitions call above.
        /// </summary>
        public Task<Response<System.Collections.Generic.IList<KeyedResult<int, Qualara.Core.Contract.WorkQueues.BackgroundWorkerRequisitionState>>>> GetBulkInvoiceSalesOrdersRequisitionsStatesAsync(GetBulkInvoiceSalesOrdersRequisitionsStatesRequest request)
        {
            var task = _httpSender.PostAsync<Response<System.Collections.Generic.IList<KeyedResult<int, Qualara.Core.Contract.WorkQueues.BackgroundWorkerRequisitionState>>>>(request, "financial", "bulkInvoice", "getBulkInvoiceSalesOrdersRequisitionsStates");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<System.Collections.Generic.IList<KeyedResult<int, Qualara.Core.Contract.WorkQueues.BackgroundWorkerRequisitionState>>> GetBulkInvoiceSalesOrdersRequisitionsStates(GetBulkInvoiceSalesOrdersRequisitionsStatesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.Collections.Generic.IList<KeyedResult<int, Qualara.Core.Contract.WorkQueues.BackgroundWorkerRequisitionState>>>>(request, "financial", "bulkInvoice", "getBulkInvoiceSalesOrdersRequisitionsStates");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Worked example: GetBulkInvoicingCandidatesAsync(request) calls
        /// PostAsync&lt;Response&lt;BulkInvoicingCandidates&gt;&gt;(request, "financial",
        /// "bulkInvoice", "getBulkInvoicingCandidates") and hands back that task. The generic
        /// argument decides which type the sender produces.
        /// </summary>
        public Task<Response<BulkInvoicingCandidates>> GetBulkInvoicingCandidatesAsync(GetBulkInvoicingCandidatesRequest request)
        {
            var task = _httpSender.PostAsync<Response<BulkInvoicingCandidates>>(request, "financial", "bulkInvoice", "getBulkInvoicingCandidates");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<BulkInvoicingCandidates> GetBulkInvoicingCandidates(GetBulkInvoicingCandidatesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<BulkInvoicingCandidates>>(request, "financial", "bulkInvoice", "getBulkInvoicingCandidates");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The estimate request goes out just like a command does. This client never looks at the
        /// result and never caches it, so each call makes a new request.
        /// </summary>
        public Task<Response<BulkInvoiceBookingEstimate>> GetInvoicesBookingEstimateAsync(GetInvoicesBookingEstimateRequest request)
        {
            var task = _httpSender.PostAsync<Response<BulkInvoiceBookingEstimate>>(request, "financial", "bulkInvoice", "getInvoicesBookingEstimate");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<BulkInvoiceBookingEstimate> GetInvoicesBookingEstimate(GetInvoicesBookingEstimateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<BulkInvoiceBookingEstimate>>(request, "financial", "bulkInvoice", "getInvoicesBookingEstimate");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The page request is passed through untouched. Any paging values it carries are not
        /// checked or adjusted here.
        /// </summary>
        public Task<Response<BookAndSendInvoiceRequisitionPage>> GetInvoicesBookingRequisitionsPageAsync(GetInvoicesBookingRequisitionsPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<BookAndSendInvoiceRequisitionPage>>(request, "financial", "bulkInvoice", "getInvoicesBookingRequisitionsPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<BookAndSendInvoiceRequisitionPage> GetInvoicesBookingRequisitionsPage(GetInvoicesBookingRequisitionsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<BookAndSendInvoiceRequisitionPage>>(request, "financial", "bulkInvoice", "getInvoicesBookingRequisitionsPage");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<InvoicesBookingState>> GetInvoicesBookingStateAsync(GetInvoicesBookingStateRequest request)
        {
            var task = _httpSender.PostAsync<Response<InvoicesBookingState>>(request, "financial", "bulkInvoice", "getInvoicesBookingState");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<InvoicesBookingState> GetInvoicesBookingState(GetInvoicesBookingStateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<InvoicesBookingState>>(request, "financial", "bulkInvoice", "getInvoicesBookingState");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Rebook failures come back wrapped in GetListResult&lt;BulkRebookFailure&gt;, while the
        /// summary call below returns a single BulkRebookSummary.
        /// </summary>
        public Task<Response<GetListResult<BulkRebookFailure>>> GetRebookInvoicesFailuresAsync(GetRebookInvoicesFailuresRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetListResult<BulkRebookFailure>>>(request, "financial", "bulkInvoice", "getRebookInvoicesFailures");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetListResult<BulkRebookFailure>> GetRebookInvoicesFailures(GetRebookInvoicesFailuresRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<BulkRebookFailure>>>(request, "financial", "bulkInvoice", "getRebookInvoicesFailures");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<BulkRebookSummary>> GetRebookInvoicesSummaryAsync(GetRebookInvoicesSummaryRequest request)
        {
            var task = _httpSender.PostAsync<Response<BulkRebookSummary>>(request, "financial", "bulkInvoice", "getRebookInvoicesSummary");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<BulkRebookSummary> GetRebookInvoicesSummary(GetRebookInvoicesSummaryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<BulkRebookSummary>>(request, "financial", "bulkInvoice", "getRebookInvoicesSummary");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// To add an operation, copy a pair like this one. The operation string is the only thing
        /// that selects the remote operation, and the compiler does not check it, so it must agree
        /// between the async and the blocking variant.
        /// </summary>
        public Task<Response<RebookInvoicesResult>> RebookInvoicesAsync(RebookInvoicesCommand command)
        {
            var task = _httpSender.PostAsync<Response<RebookInvoicesResult>>(command, "financial", "bulkInvoice", "rebookInvoices");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<RebookInvoicesResult> RebookInvoices(RebookInvoicesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RebookInvoicesResult>>(command, "financial", "bulkInvoice", "rebookInvoices");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                // Rethrowing after the warning means every failure of a blocking call is both
                // logged and seen by the caller.
                throw;
            }
        }
    }
}
