/*
 * Exposes create, delete, read, list, page and update operations for sales order quote attachments
 * as pairs of awaitable and blocking calls. Each pair passes its command or request to the
 * injected sender's POST under "financial" and "salesOrderQuoteAttachment", followed by its
 * operation name. The blocking form writes the exception text to the log at warning level and
 * rethrows. The async form returns the sender's task without awaiting or logging it. Service hands
 * this instance to the base WebClient as the async client.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Qualara.Communication.Web.ServiceClients;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;

    internal class SalesOrderQuoteAttachmentApiServiceClient :
        WebClient<ISalesOrderQuoteAttachmentApiServiceAsyncClient>,
        ISalesOrderQuoteAttachmentApiServiceAsyncClient,
        ISalesOrderQuoteAttachmentApiServiceClient
    {
        public SalesOrderQuoteAttachmentApiServiceClient(WebClientConfiguration config, ILog<SalesOrderQuoteAttachmentApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service returns this, so the same instance serves both the async and the blocking
        /// interfaces it implements.
        /// </summary>
        public override ISalesOrderQuoteAttachmentApiServiceAsyncClient Service => this;

        /// <summary>
        /// Create returns a general CreateResult here, not a type specific to attachments.
        /// </summary>
        public Task<Response<CreateResult>> CreateSalesOrderQuoteAttachmentAsync(CreateSalesOrderQuoteAttachmentCommand command)
        {
            // The task is returned unawaited, so any exception appears only at the caller's await
            // and is not logged here.
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "salesOrderQuoteAttachment", "createSalesOrderQuoteAttachment");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreateSalesOrderQuoteAttachment(CreateSalesOrderQuoteAttachmentCommand command)
        {
            try
            {
                // This call blocks until the sender produces the typed Response; only thrown
                // exceptions reach the catch.
                return _httpSender.Post<Response<CreateResult>>(command, "financial", "salesOrderQuoteAttachment", "createSalesOrderQuoteAttachment");
            }
            catch (Exception ex)
            {
                // This records the full exception text, including the stack trace and inner
                // exceptions, before rethrowing.
                _log.Warn(ex.ToString());
                // A bare throw preserves the original stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Delete returns Response&lt;DeleteResultCode&gt; rather than Unit, so the outcome comes
        /// back as a code inside the response.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteSalesOrderQuoteAttachmentAsync(DeleteSalesOrderQuoteAttachmentCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "financial", "salesOrderQuoteAttachment", "deleteSalesOrderQuoteAttachment");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<DeleteResultCode> DeleteSalesOrderQuoteAttachment(DeleteSalesOrderQuoteAttachmentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "financial", "salesOrderQuoteAttachment", "deleteSalesOrderQuoteAttachment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// A single attachment read comes back wrapped in a GetResult inside the Response.
        /// </summary>
        public Task<Response<GetResult<SalesOrderQuoteAttachment>>> GetSalesOrderQuoteAttachmentAsync(GetSalesOrderQuoteAttachmentRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<SalesOrderQuoteAttachment>>>(request, "financial", "salesOrderQuoteAttachment", "getSalesOrderQuoteAttachment");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<SalesOrderQuoteAttachment>> GetSalesOrderQuoteAttachment(GetSalesOrderQuoteAttachmentRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SalesOrderQuoteAttachment>>>(request, "financial", "salesOrderQuoteAttachment", "getSalesOrderQuoteAttachment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The list call returns a dedicated GetSalesOrderQuoteAttachmentsResult type, not a
        /// GetListResult.
        /// </summary>
        public Task<Response<GetSalesOrderQuoteAttachmentsResult>> GetSalesOrderQuoteAttachmentsAsync(GetSalesOrderQuoteAttachmentsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetSalesOrderQuoteAttachmentsResult>>(request, "financial", "salesOrderQuoteAttachment", "getSalesOrderQuoteAttachments");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetSalesOrderQuoteAttachmentsResult> GetSalesOrderQuoteAttachments(GetSalesOrderQuoteAttachmentsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetSalesOrderQuoteAttachmentsResult>>(request, "financial", "salesOrderQuoteAttachment", "getSalesOrderQuoteAttachments");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The operation name reads "getSalesOrderQuotesAttachmentPage", with "Quotes" plural,
        /// unlike the other names in this class. The string must match the server's operation
        /// exactly, so don't normalise it.
        /// </summary>
        public Task<Response<SalesOrderQuotesAttachmentPagedResult>> GetSalesOrderQuotesAttachmentPageAsync(GetSalesOrderQuotesAttachmentPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<SalesOrderQuotesAttachmentPagedResult>>(request, "financial", "salesOrderQuoteAttachment", "getSalesOrderQuotesAttachmentPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<SalesOrderQuotesAttachmentPagedResult> GetSalesOrderQuotesAttachmentPage(GetSalesOrderQuotesAttachmentPageRequest request)
        {
            try
            {
                // Paging returns SalesOrderQuotesAttachmentPagedResult, a different type from the
                // plain list call above.
                return _httpSender.Post<Response<SalesOrderQuotesAttachmentPagedResult>>(request, "financial", "salesOrderQuoteAttachment", "getSalesOrderQuotesAttachmentPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update returns only the Unit wrapper, with no payload.
        /// </summary>
        public Task<Response<Unit>> UpdateSalesOrderQuoteAttachmentAsync(UpdateSalesOrderQuoteAttachmentCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderQuoteAttachment", "updateSalesOrderQuoteAttachment");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateSalesOrderQuoteAttachment(UpdateSalesOrderQuoteAttachmentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderQuoteAttachment", "updateSalesOrderQuoteAttachment");
            }
            catch (Exception ex)
            {
                // The warning is logged before the rethrow, so a failed update is recorded even if
                // the caller swallows the exception.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
