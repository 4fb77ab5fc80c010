/*
 * Exposes the outgoing-payment operations of the financial service by handing each request or
 * command object to an IHttpSender. Every operation comes as a pair. The Async method returns the
 * sender's PostAsync task unchanged. The blocking method calls Post inside a try block that logs
 * the exception text as a warning and then rethrows it. Both members of a pair pass the same three
 * strings ("financial", "outgoingPayment" and the operation name), so they reach the same remote
 * operation and differ only in how the caller waits. The class keeps no state of its own beyond
 * what its WebClient base holds from construction.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Implements both the async interface that the base is generic over and the synchronous client
    /// interface, so one instance serves both kinds of caller. Being internal, the type itself is
    /// not visible outside its assembly.
    /// </summary>
    internal class OutgoingPaymentApiServiceClient : WebClient<IOutgoingPaymentApiServiceAsyncClient>, IOutgoingPaymentApiServiceAsyncClient, IOutgoingPaymentApiServiceClient
    {
        /// <summary>
        /// The configuration, log and sender go straight to the WebClient base. The _httpSender and
        /// _log used by every method below are not declared in this class, so they come from that
        /// base.
        /// </summary>
        public OutgoingPaymentApiServiceClient(WebClientConfiguration config, ILog<OutgoingPaymentApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// The base declares Service as overridable for its async interface type. Because this
        /// class implements that interface, it returns itself, and calls made through Service land
        /// on the Async methods below.
        /// </summary>
        public override IOutgoingPaymentApiServiceAsyncClient Service
        {
            get { return this; }
        }

        /// <summary>
        /// The response type is Response wrapping the export-file result. If the sender's task
        /// fails, the caller sees that failure when it awaits, and the warning log used by the
        /// synchronous twin is not involved.
        /// </summary>
        public Task<Response<CreateOutgoingPaymentsExportFileResult>> CreateOutgoingPaymentsExportFileAsync(CreateOutgoingPaymentsExportFileCommand command)
        {
            // Apart from the payload and the response type, the final string is the only argument
            // that changes from one operation to the next in this class.
            var t = _httpSender.PostAsync<Response<CreateOutgoingPaymentsExportFileResult>>(command, "financial", "outgoingPayment", "createOutgoingPaymentsExportFile");
            t.ConfigureAwait(false);
            // The same task that PostAsync produced is returned, so awaiting it yields the
            // Response or rethrows what the sender's task faulted with. Nothing on this path
            // writes to the log.
            return t;
        }

        /// <summary>
        /// Blocks on Post for the same operation that the Async variant above targets. The catch
        /// accepts every exception type, so whatever Post throws is logged before it reaches the
        /// caller.
        /// </summary>
        public Response<CreateOutgoingPaymentsExportFileResult> CreateOutgoingPaymentsExportFile(CreateOutgoingPaymentsExportFileCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateOutgoingPaymentsExportFileResult>>(command, "financial", "outgoingPayment", "createOutgoingPaymentsExportFile");
            }
            catch (Exception ex)
            {
                // Exception.ToString includes the type, message, inner exceptions and stack trace.
                // The warning therefore carries the full failure detail, even though the caller
                // also receives the exception.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the caught exception with its original stack trace, so the
                // caller sees the sender's failure point. Writing throw ex instead would reset the
                // trace to this line.
                throw;
            }
        }

        /// <summary>
        /// GenerateOutgoingPaymentFromEntries returns the same GenerateOutgoingPaymentResult type,
        /// so code that handles this result can also handle that one.
        /// </summary>
        public Task<Response<GenerateOutgoingPaymentResult>> GenerateOutgoingPaymentAsync(GenerateOutgoingPaymentCommand command)
        {
            var t = _httpSender.PostAsync<Response<GenerateOutgoingPaymentResult>>(command, "financial", "outgoingPayment", "generateOutgoingPayment");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Same try, warn and rethrow shape as every synchronous member here, so a failure is both
        /// logged and propagated.
        /// </summary>
        public Response<GenerateOutgoingPaymentResult> GenerateOutgoingPayment(GenerateOutgoingPaymentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<GenerateOutgoingPaymentResult>>(command, "financial", "outgoingPayment", "generateOutgoingPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This operation and RebookOutgoingPayments both return OutgoingPaymentsBookingResult, so
        /// callers can treat their results alike.
        /// </summary>
        public Task<Response<OutgoingPaymentsBookingResult>> GenerateOutgoingPaymentFinancialEntriesAsync(GenerateOutgoingPaymentFinancialEntriesCommand command)
        {
            var t = _httpSender.PostAsync<Response<OutgoingPaymentsBookingResult>>(command, "financial", "outgoingPayment", "generateOutgoingPaymentFinancialEntries");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Blocking form of the financial-entries operation. Exceptions are logged at warning level
        /// and then rethrown unchanged.
        /// </summary>
        public Response<OutgoingPaymentsBookingResult> GenerateOutgoingPaymentFinancialEntries(GenerateOutgoingPaymentFinancialEntriesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<OutgoingPaymentsBookingResult>>(command, "financial", "outgoingPayment", "generateOutgoingPaymentFinancialEntries");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Takes its own command type but shares its response type with GenerateOutgoingPayment.
        /// </summary>
        public Task<Response<GenerateOutgoingPaymentResult>> GenerateOutgoingPaymentFromEntriesAsync(GenerateOutgoingPaymentFromEntriesCommand command)
        {
            var t = _httpSender.PostAsync<Response<GenerateOutgoingPaymentResult>>(command, "financial", "outgoingPayment", "generateOutgoingPaymentFromEntries");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Synchronous path for generating a payment from entries, with the same log-then-rethrow
        /// handling as the other members.
        /// </summary>
        public Response<GenerateOutgoingPaymentResult> GenerateOutgoingPaymentFromEntries(GenerateOutgoingPaymentFromEntriesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<GenerateOutgoingPaymentResult>>(command, "financial", "outgoingPayment", "generateOutgoingPaymentFromEntries");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Although this is a read, it goes through PostAsync like every other member here. The
        /// GetResult wrapper sits inside Response, so callers unwrap two levels to reach the
        /// OutgoingPayment.
        /// </summary>
        public Task<Response<GetResult<OutgoingPayment>>> GetOutgoingPaymentAsync(GetOutgoingPaymentRequest request)
        {
            var t = _httpSender.PostAsync<Response<GetResult<OutgoingPayment>>>(request, "financial", "outgoingPayment", "getOutgoingPayment");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Blocking read of a single payment. Any exception from Post is logged and then rethrown.
        /// </summary>
        public Response<GetResult<OutgoingPayment>> GetOutgoingPayment(GetOutgoingPaymentRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<OutgoingPayment>>>(request, "financial", "outgoingPayment", "getOutgoingPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sent as a Post like the other reads. The file content comes back inside an
        /// OutgoingPaymentsFileContentResult wrapped in Response.
        /// </summary>
        public Task<Response<OutgoingPaymentsFileContentResult>> GetOutgoingPaymentsFileContentAsync(GetOutgoingPaymentsFileContentRequest request)
        {
            var t = _httpSender.PostAsync<Response<OutgoingPaymentsFileContentResult>>(request, "financial", "outgoingPayment", "getOutgoingPaymentsFileContent");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Synchronous file-content fetch with the shared warning-and-rethrow handling.
        /// </summary>
        public Response<OutgoingPaymentsFileContentResult> GetOutgoingPaymentsFileContent(GetOutgoingPaymentsFileContentRequest request)
        {
            try
            {
                return _httpSender.Post<Response<OutgoingPaymentsFileContentResult>>(request, "financial", "outgoingPayment", "getOutgoingPaymentsFileContent");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The summary type is returned directly inside Response, with no Result wrapper of its
        /// own.
        /// </summary>
        public Task<Response<OutgoingPaymentsInBatchesSummary>> GetOutgoingPaymentsInBatchesSummaryAsync(GetOutgoingPaymentsInBatchesSummaryRequest request)
        {
            var t = _httpSender.PostAsync<Response<OutgoingPaymentsInBatchesSummary>>(request, "financial", "outgoingPayment", "getOutgoingPaymentsInBatchesSummary");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Blocking form of the batch summary request. Its failure handling matches every other
        /// synchronous method.
        /// </summary>
        public Response<OutgoingPaymentsInBatchesSummary> GetOutgoingPaymentsInBatchesSummary(GetOutgoingPaymentsInBatchesSummaryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<OutgoingPaymentsInBatchesSummary>>(request, "financial", "outgoingPayment", "getOutgoingPaymentsInBatchesSummary");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Paging parameters travel inside the request object. The call itself looks the same as
        /// the non-paged reads.
        /// </summary>
        public Task<Response<OutgoingPaymentPageResult>> GetOutgoingPaymentsPageAsync(GetOutgoingPaymentsPageRequest request)
        {
            var t = _httpSender.PostAsync<Response<OutgoingPaymentPageResult>>(request, "financial", "outgoingPayment", "getOutgoingPaymentsPage");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Synchronous page fetch. Exceptions are logged, then rethrown with their stack trace
        /// intact.
        /// </summary>
        public Response<OutgoingPaymentPageResult> GetOutgoingPaymentsPage(GetOutgoingPaymentsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<OutgoingPaymentPageResult>>(request, "financial", "outgoingPayment", "getOutgoingPaymentsPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This method's response type is GenerateOutgoingPaymentFileResult, not a type named after
        /// the mark operation, so callers read the file result from it.
        /// </summary>
        public Task<Response<GenerateOutgoingPaymentFileResult>> MarkOutgoingPaymentsExportedAsync(MarkOutgoingPaymentsExportedCommand command)
        {
            var t = _httpSender.PostAsync<Response<GenerateOutgoingPaymentFileResult>>(command, "financial", "outgoingPayment", "markOutgoingPaymentsExported");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Blocking form of the mark-exported command, with the same log-then-rethrow handling.
        /// </summary>
        public Response<GenerateOutgoingPaymentFileResult> MarkOutgoingPaymentsExported(MarkOutgoingPaymentsExportedCommand command)
        {
            try
            {
                return _httpSender.Post<Response<GenerateOutgoingPaymentFileResult>>(command, "financial", "outgoingPayment", "markOutgoingPaymentsExported");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Shares OutgoingPaymentsBookingResult with GenerateOutgoingPaymentFinancialEntries.
        /// </summary>
        public Task<Response<OutgoingPaymentsBookingResult>> RebookOutgoingPaymentsAsync(RebookOutgoingPaymentsCommand command)
        {
            var t = _httpSender.PostAsync<Response<OutgoingPaymentsBookingResult>>(command, "financial", "outgoingPayment", "rebookOutgoingPayments");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Synchronous rebooking call. Whatever Post throws is logged, then rethrown.
        /// </summary>
        public Response<OutgoingPaymentsBookingResult> RebookOutgoingPayments(RebookOutgoingPaymentsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<OutgoingPaymentsBookingResult>>(command, "financial", "outgoingPayment", "rebookOutgoingPayments");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Regenerating a single payment has its own result type, RegenerateOutgoingPaymentResult,
        /// separate from the generate operations.
        /// </summary>
        public Task<Response<RegenerateOutgoingPaymentResult>> RegenerateOutgoingPaymentAsync(RegenerateOutgoingPaymentCommand command)
        {
            var t = _httpSender.PostAsync<Response<RegenerateOutgoingPaymentResult>>(command, "financial", "outgoingPayment", "regenerateOutgoingPayment");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Blocking regeneration of a single payment, with the shared failure handling.
        /// </summary>
        public Response<RegenerateOutgoingPaymentResult> RegenerateOutgoingPayment(RegenerateOutgoingPaymentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RegenerateOutgoingPaymentResult>>(command, "financial", "outgoingPayment", "regenerateOutgoingPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The method name is plural, but its response type is a single
        /// RegenerateOutgoingPaymentBatchResult.
        /// </summary>
        public Task<Response<RegenerateOutgoingPaymentBatchResult>> RegenerateOutgoingPaymentBatchesAsync(RegenerateOutgoingPaymentBatchesCommand command)
        {
            var t = _httpSender.PostAsync<Response<RegenerateOutgoingPaymentBatchResult>>(command, "financial", "outgoingPayment", "regenerateOutgoingPaymentBatches");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Synchronous batch regeneration. Exceptions are logged before being rethrown.
        /// </summary>
        public Response<RegenerateOutgoingPaymentBatchResult> RegenerateOutgoingPaymentBatches(RegenerateOutgoingPaymentBatchesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RegenerateOutgoingPaymentBatchResult>>(command, "financial", "outgoingPayment", "regenerateOutgoingPaymentBatches");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts the validation command and returns the pending task without awaiting it here.
        /// </summary>
        public Task<Response<ValidateInvoicesForOutgoingPaymentResult>> ValidateInvoicesForOutgoingPaymentAsync(ValidateInvoicesForOutgoingPaymentCommand command)
        {
            var t = _httpSender.PostAsync<Response<ValidateInvoicesForOutgoingPaymentResult>>(command, "financial", "outgoingPayment", "validateInvoicesForOutgoingPayment");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Last blocking member. Like the rest, it lets no exception pass without a warning log
        /// entry.
        /// </summary>
        public Response<ValidateInvoicesForOutgoingPaymentResult> ValidateInvoicesForOutgoingPayment(ValidateInvoicesForOutgoingPaymentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ValidateInvoicesForOutgoingPaymentResult>>(command, "financial", "outgoingPayment", "validateInvoicesForOutgoingPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
