/*
 * Drives the financial service's invoice EAN requisition operations over HTTP: creating, reading
 * one or a page, downloading the generated invoice, processing, refreshing delivery status,
 * resetting, sending and deleting requisitions. Every operation appears twice, as a method
 * returning a task and as a blocking method, and both post to the same route of service name, area
 * and operation name. Replies are parsed into typed Response wrappers, except the generated
 * invoice, which arrives as a stream with metadata. The blocking methods log each exception as a
 * warning and rethrow it unchanged, while the task methods return the sender's task directly.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// It implements the async and blocking interfaces together; the base class is typed on the
    /// async one and reaches this object through Service.
    /// </summary>
    internal class InvoiceEanRequisitionApiServiceClient : WebClient<IInvoiceEanRequisitionApiServiceAsyncClient>, IInvoiceEanRequisitionApiServiceAsyncClient, IInvoiceEanRequisitionApiServiceClient
    {
        /// <summary>
        /// It only forwards its arguments to the base class, which owns the configuration, the log
        /// and the sender used below.
        /// </summary>
        public InvoiceEanRequisitionApiServiceClient(WebClientConfiguration config, ILog<InvoiceEanRequisitionApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Exposing this keeps a single object behind both interfaces.
        /// </summary>
        public override IInvoiceEanRequisitionApiServiceAsyncClient Service => this;
        
        public System.Threading.Tasks.Task<Response<CreateInvoiceEanRequisitionResult>> CreateInvoiceEanRequisitionAsync(CreateInvoiceEanRequisitionCommand command)
        {
            // The create command is posted, and the server's answer is parsed into
            // CreateInvoiceEanRequisitionResult inside the Response.
            var t = _httpSender.PostAsync<Response<CreateInvoiceEanRequisitionResult>>(command, "financial", "invoiceEanRequisition", "createInvoiceEanRequisition");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<CreateInvoiceEanRequisitionResult> CreateInvoiceEanRequisition(CreateInvoiceEanRequisitionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateInvoiceEanRequisitionResult>>(command, "financial", "invoiceEanRequisition", "createInvoiceEanRequisition");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<Unit>> DeleteEanRequisitionAsync(DeleteEanRequisitionCommand command)
        {
            // Delete, reset and send all reply with Response<Unit> and carry no result object, so
            // any outcome beyond success or failure has to be read from the Response wrapper.
            var t = _httpSender.PostAsync<Response<Unit>>(command, "financial", "invoiceEanRequisition", "deleteEanRequisition");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<Unit> DeleteEanRequisition(DeleteEanRequisitionCommand command)
        {
            try
            {
                // This blocking delete uses the same route as DeleteEanRequisitionAsync; the
                // strings in both must change together.
                return _httpSender.Post<Response<Unit>>(command, "financial", "invoiceEanRequisition", "deleteEanRequisition");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<Qualara.Core.Contract.Api.Streams.IStreamWithMetadata>> GetGeneratedEanInvoiceAsync(GetGeneratedEanInvoiceRequest request)
        {
            // The generated invoice is fetched with GetStreamAsync rather than PostAsync, so it
            // arrives as a stream with metadata instead of a parsed object.
            var t = _httpSender.GetStreamAsync(request, "financial", "invoiceEanRequisition", "getGeneratedEanInvoice");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<Qualara.Core.Contract.Api.Streams.IStreamWithMetadata> GetGeneratedEanInvoice(GetGeneratedEanInvoiceRequest request)
        {
            try
            {
                // This blocking form uses the same stream route; if it throws, the exception is
                // logged and rethrown, and nothing is returned.
                return _httpSender.GetStream(request, "financial", "invoiceEanRequisition", "getGeneratedEanInvoice");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<GetResult<InvoiceEanRequisition>>> GetInvoiceEanRequisitionAsync(GetInvoiceEanRequisitionRequest request)
        {
            // A single requisition comes back wrapped in GetResult inside the Response, in the
            // same shape as the incoming requisition read.
            var t = _httpSender.PostAsync<Response<GetResult<InvoiceEanRequisition>>>(request, "financial", "invoiceEanRequisition", "getInvoiceEanRequisition");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<GetResult<InvoiceEanRequisition>> GetInvoiceEanRequisition(GetInvoiceEanRequisitionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<InvoiceEanRequisition>>>(request, "financial", "invoiceEanRequisition", "getInvoiceEanRequisition");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<GetInvoiceEanRequisitionsPageResult>> GetInvoiceEanRequisitionsPageAsync(GetInvoiceEanRequisitionsPageRequest request)
        {
            // Paging is driven entirely by the posted request; this method passes it through and
            // returns the server's page result as it is.
            var t = _httpSender.PostAsync<Response<GetInvoiceEanRequisitionsPageResult>>(request, "financial", "invoiceEanRequisition", "getInvoiceEanRequisitionsPage");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<GetInvoiceEanRequisitionsPageResult> GetInvoiceEanRequisitionsPage(GetInvoiceEanRequisitionsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetInvoiceEanRequisitionsPageResult>>(request, "financial", "invoiceEanRequisition", "getInvoiceEanRequisitionsPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<ProcessEanRequisitionResult>> ProcessEanRequisitionAsync(ProcessEanRequisitionCommand command)
        {
            // Processing is a command whose outcome is parsed into ProcessEanRequisitionResult,
            // unlike send and reset, which return Response<Unit>.
            var t = _httpSender.PostAsync<Response<ProcessEanRequisitionResult>>(command, "financial", "invoiceEanRequisition", "processEanRequisition");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<ProcessEanRequisitionResult> ProcessEanRequisition(ProcessEanRequisitionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ProcessEanRequisitionResult>>(command, "financial", "invoiceEanRequisition", "processEanRequisition");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<RefreshEanRequisitionDeliveryStatusResult>> RefreshEanRequisitionDeliveryStatusAsync(RefreshEanRequisitionDeliveryStatusCommand command)
        {
            // Refreshing delivery status has its own command type and route, separate from send,
            // so the route strings of the two must not be swapped.
            var t = _httpSender.PostAsync<Response<RefreshEanRequisitionDeliveryStatusResult>>(command, "financial", "invoiceEanRequisition", "refreshEanRequisitionDeliveryStatus");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<RefreshEanRequisitionDeliveryStatusResult> RefreshEanRequisitionDeliveryStatus(RefreshEanRequisitionDeliveryStatusCommand command)
        {
            try
            {
                // This blocking refresh shares its route with
                // RefreshEanRequisitionDeliveryStatusAsync, so renaming the server operation means
                // editing both strings.
                return _httpSender.Post<Response<RefreshEanRequisitionDeliveryStatusResult>>(command, "financial", "invoiceEanRequisition", "refreshEanRequisitionDeliveryStatus");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<Unit>> ResetEanRequisitionAsync(ResetEanRequisitionCommand command)
        {
            // Reset and delete both reply with Response<Unit>, so only the command type and the
            // route string tell them apart.
            var t = _httpSender.PostAsync<Response<Unit>>(command, "financial", "invoiceEanRequisition", "resetEanRequisition");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<Unit> ResetEanRequisition(ResetEanRequisitionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "invoiceEanRequisition", "resetEanRequisition");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<Unit>> SendEanRequisitionAsync(SendEanRequisitionCommand command)
        {
            var t = _httpSender.PostAsync<Response<Unit>>(command, "financial", "invoiceEanRequisition", "sendEanRequisition");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<Unit> SendEanRequisition(SendEanRequisitionCommand command)
        {
            try
            {
                // Like every blocking method here, this send logs the exception text as a warning,
                // and then a bare throw keeps the original stack trace.
                return _httpSender.Post<Response<Unit>>(command, "financial", "invoiceEanRequisition", "sendEanRequisition");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
