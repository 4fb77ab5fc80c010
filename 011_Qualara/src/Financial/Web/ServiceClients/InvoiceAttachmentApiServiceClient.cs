/*
 * Gives code in the same assembly a client for invoice attachment operations: create, read one,
 * read a page, read a list, count, update, delete, and enqueue an export. Every method forwards
 * its argument through IHttpSender as a POST to "financial", "invoiceAttachment" and the operation
 * name, and returns the typed Response<T> from the sender. The blocking methods log exceptions at
 * Warn and rethrow them. The async methods return the sender's task without logging anything. The
 * class holds no fields of its own, so calls are independent of each other.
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
    /// This has the same shape as the bulk-invoice client: one internal object sits behind both the
    /// async and the blocking interface.
    /// </summary>
    internal class InvoiceAttachmentApiServiceClient : WebClient<IInvoiceAttachmentApiServiceAsyncClient>, IInvoiceAttachmentApiServiceAsyncClient, IInvoiceAttachmentApiServiceClient
    {
        /// <summary>
        /// The dependencies only pass through to the base constructor.
        /// </summary>
        public InvoiceAttachmentApiServiceClient(WebClientConfiguration config, ILog<InvoiceAttachmentApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service returns this very instance, so calls made through it run the methods below.
        /// </summary>
        public override IInvoiceAttachmentApiServiceAsyncClient Service => this;

        /// <summary>
        /// The created item is reported as a CreateResult inside the Response wrapper.
        /// </summary>
        public Task<Response<CreateResult>> CreateInvoiceAttachmentAsync(CreateInvoiceAttachmentCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "invoiceAttachment", "createInvoiceAttachment");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreateInvoiceAttachment(CreateInvoiceAttachmentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "financial", "invoiceAttachment", "createInvoiceAttachment");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Delete is sent as a POST like every other operation here, not as an HTTP DELETE. Its
        /// outcome comes back as a DeleteResultCode.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteInvoiceAttachmentAsync(DeleteInvoiceAttachmentCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "financial", "invoiceAttachment", "deleteInvoiceAttachment");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<DeleteResultCode> DeleteInvoiceAttachment(DeleteInvoiceAttachmentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "financial", "invoiceAttachment", "deleteInvoiceAttachment");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// This call only enqueues the export. The response carries a CommandResult with a
        /// result-code type specific to this export, not the exported data.
        /// </summary>
        public Task<Response<CommandResult<EnqueueExportAttachmentToEconomicResultCode>>> EnqueueExportInvoiceAttachmentToEconomicAsync(EnqueueExportInvoiceAttachmentToEconomicCommand command)
        {
            var task = _httpSender.PostAsync<Response<CommandResult<EnqueueExportAttachmentToEconomicResultCode>>>(command, "financial", "invoiceAttachment", "enqueueExportInvoiceAttachmentToEconomic");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CommandResult<EnqueueExportAttachmentToEconomicResultCode>> EnqueueExportInvoiceAttachmentToEconomic(EnqueueExportInvoiceAttachmentToEconomicCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CommandResult<EnqueueExportAttachmentToEconomicResultCode>>>(command, "financial", "invoiceAttachment", "enqueueExportInvoiceAttachmentToEconomic");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// A single attachment comes back as GetResult&lt;InvoiceAttachment&gt;. A list comes back
        /// as GetListResult&lt;InvoiceAttachment&gt; from getInvoiceAttachments below.
        /// </summary>
        public Task<Response<GetResult<InvoiceAttachment>>> GetInvoiceAttachmentAsync(GetInvoiceAttachmentRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<InvoiceAttachment>>>(request, "financial", "invoiceAttachment", "getInvoiceAttachment");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<InvoiceAttachment>> GetInvoiceAttachment(GetInvoiceAttachmentRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<InvoiceAttachment>>>(request, "financial", "invoiceAttachment", "getInvoiceAttachment");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The paged read and the list read are separate remote operations with separate result
        /// types. Switching between them means changing both the request type and the operation
        /// string.
        /// </summary>
        public Task<Response<InvoiceAttachmentPagedResult>> GetInvoiceAttachmentPageAsync(GetInvoiceAttachmentPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<InvoiceAttachmentPagedResult>>(request, "financial", "invoiceAttachment", "getInvoiceAttachmentPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<InvoiceAttachmentPagedResult> GetInvoiceAttachmentPage(GetInvoiceAttachmentPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<InvoiceAttachmentPagedResult>>(request, "financial", "invoiceAttachment", "getInvoiceAttachmentPage");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<GetListResult<InvoiceAttachment>>> GetInvoiceAttachmentsAsync(GetInvoiceAttachmentsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetListResult<InvoiceAttachment>>>(request, "financial", "invoiceAttachment", "getInvoiceAttachments");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetListResult<InvoiceAttachment>> GetInvoiceAttachments(GetInvoiceAttachmentsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<InvoiceAttachment>>>(request, "financial", "invoiceAttachment", "getInvoiceAttachments");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The count is a separate remote call returning Response&lt;int&gt;. The client does not
        /// compute it from a fetched list.
        /// </summary>
        public Task<Response<int>> GetInvoiceAttachmentsCountAsync(GetInvoiceAttachmentsCountRequest request)
        {
            var task = _httpSender.PostAsync<Response<int>>(request, "financial", "invoiceAttachment", "getInvoiceAttachmentsCount");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<int> GetInvoiceAttachmentsCount(GetInvoiceAttachmentsCountRequest request)
        {
            try
            {
                return _httpSender.Post<Response<int>>(request, "financial", "invoiceAttachment", "getInvoiceAttachmentsCount");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The update is declared with Response&lt;Unit&gt; as its result type, so no result object
        /// is defined for this operation beyond the Response wrapper.
        /// </summary>
        public Task<Response<Unit>> UpdateInvoiceAttachmentAsync(UpdateInvoiceAttachmentCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "invoiceAttachment", "updateInvoiceAttachment");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateInvoiceAttachment(UpdateInvoiceAttachmentCommand command)
        {
            // Only the blocking path logs, and it logs at Warn with the exception's full text.
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "invoiceAttachment", "updateInvoiceAttachment");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                // The bare throw hands the original exception, with its stack trace, back to the
                // caller after logging.
                throw;
            }
        }
    }
}
