/*
 * Gives typed access to the financial sales-order attachment endpoints: create, delete, update,
 * fetch one, fetch all, fetch by dispatch and fetch a page. Each operation has an async form that
 * hands back the sender's task without awaiting it. It also has a blocking form that makes the
 * same POST call, logs any exception at warning level and rethrows it unchanged. All calls share
 * the sender and log inherited from the WebClient base. They route on "financial",
 * "salesOrderAttachment" and an operation name equal to the method name, without Async, in camel
 * case.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class SalesOrderAttachmentApiServiceClient : WebClient<ISalesOrderAttachmentApiServiceAsyncClient>,
        ISalesOrderAttachmentApiServiceAsyncClient, ISalesOrderAttachmentApiServiceClient
    {
        /// <summary>
        /// Passes its collaborators straight to the base. The _httpSender and _log used by every
        /// method below come from there, so a new operation needs no fields of its own.
        /// </summary>
        public SalesOrderAttachmentApiServiceClient(WebClientConfiguration config,
            ILog<SalesOrderAttachmentApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// The base is typed on the async contract, and this class implements it, so the property
        /// returns the object itself.
        /// </summary>
        public override ISalesOrderAttachmentApiServiceAsyncClient Service => this;

        /// <summary>
        /// This async form has no await or try block, so a failure is not logged by this class and
        /// reaches the caller through the call or the returned task.
        /// </summary>
        public Task<Response<CreateResult>> CreateSalesOrderAttachmentAsync(CreateSalesOrderAttachmentCommand command)
        {
            var ret = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "salesOrderAttachment",
                "createSalesOrderAttachment");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<CreateResult> CreateSalesOrderAttachment(CreateSalesOrderAttachmentCommand command)
        {
            try
            {
                // These route segments must stay identical to those in the async form, or the two
                // variants would reach different endpoints.
                return _httpSender.Post<Response<CreateResult>>(command, "financial", "salesOrderAttachment",
                    "createSalesOrderAttachment");
            }
            catch (System.Exception ex)
            {
                // Logs the full exception text, then rethrows with throw; so the caller sees the
                // original exception and stack trace.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Delete here returns a DeleteResultCode inside the response rather than Unit, so the
        /// response carries a code instead of an empty payload.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteSalesOrderAttachmentAsync(DeleteSalesOrderAttachmentCommand command)
        {
            var ret = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "financial", "salesOrderAttachment",
                "deleteSalesOrderAttachment");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<DeleteResultCode> DeleteSalesOrderAttachment(DeleteSalesOrderAttachmentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "financial", "salesOrderAttachment",
                    "deleteSalesOrderAttachment");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This is a read, yet it is still sent as POST with the request object as the body, like
        /// every other call in this client. The payload comes back as a plain IList.
        /// </summary>
        public Task<Response<IList<SalesOrderAttachment>>> GetAllSalesOrderAttachmentsAsync(
            GetAllSalesOrderAttachmentsRequest request)
        {
            var ret = _httpSender.PostAsync<Response<IList<SalesOrderAttachment>>>(request, "financial", "salesOrderAttachment",
                "getAllSalesOrderAttachments");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<IList<SalesOrderAttachment>> GetAllSalesOrderAttachments(GetAllSalesOrderAttachmentsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<SalesOrderAttachment>>>(request, "financial", "salesOrderAttachment",
                    "getAllSalesOrderAttachments");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Fetches a single item, and its payload is wrapped in GetResult, unlike the list and page
        /// reads nearby.
        /// </summary>
        public Task<Response<GetResult<SalesOrderAttachment>>> GetSalesOrderAttachmentAsync(
            GetSalesOrderAttachmentRequest request)
        {
            var ret = _httpSender.PostAsync<Response<GetResult<SalesOrderAttachment>>>(request, "financial", "salesOrderAttachment",
                "getSalesOrderAttachment");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<GetResult<SalesOrderAttachment>> GetSalesOrderAttachment(GetSalesOrderAttachmentRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SalesOrderAttachment>>>(request, "financial", "salesOrderAttachment",
                    "getSalesOrderAttachment");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a GetListResult wrapper, whereas GetAllSalesOrderAttachments returns a bare
        /// IList, so callers cannot treat the two list reads as interchangeable.
        /// </summary>
        public Task<Response<GetListResult<SalesOrderAttachment>>> GetSalesOrderAttachmentsByDispatchAsync(
            GetSalesOrderAttachmentsByDispatchRequest request)
        {
            var ret = _httpSender.PostAsync<Response<GetListResult<SalesOrderAttachment>>>(request, "financial", "salesOrderAttachment",
                "getSalesOrderAttachmentsByDispatch");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<GetListResult<SalesOrderAttachment>> GetSalesOrderAttachmentsByDispatch(
            GetSalesOrderAttachmentsByDispatchRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<SalesOrderAttachment>>>(request, "financial", "salesOrderAttachment",
                    "getSalesOrderAttachmentsByDispatch");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Paged read with its own result type. The operation name keeps the plural "SalesOrders"
        /// spelling, and the blocking form uses the same string.
        /// </summary>
        public Task<Response<SalesOrdersAttachmentPagedResult>> GetSalesOrdersAttachmentPageAsync(
            GetSalesOrdersAttachmentPageRequest request)
        {
            var ret = _httpSender.PostAsync<Response<SalesOrdersAttachmentPagedResult>>(request, "financial", "salesOrderAttachment",
                "getSalesOrdersAttachmentPage");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<SalesOrdersAttachmentPagedResult> GetSalesOrdersAttachmentPage(GetSalesOrdersAttachmentPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<SalesOrdersAttachmentPagedResult>>(request, "financial", "salesOrderAttachment",
                    "getSalesOrdersAttachmentPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update returns Response&lt;Unit&gt;, so success carries no data beyond what the Response
        /// wrapper itself holds.
        /// </summary>
        public Task<Response<Unit>> UpdateSalesOrderAttachmentAsync(UpdateSalesOrderAttachmentCommand command)
        {
            var ret = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderAttachment",
                "updateSalesOrderAttachment");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<Unit> UpdateSalesOrderAttachment(UpdateSalesOrderAttachmentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderAttachment",
                    "updateSalesOrderAttachment");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
