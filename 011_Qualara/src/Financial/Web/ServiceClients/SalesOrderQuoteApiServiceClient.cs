/*
 * Wraps the sales order quote operations of the financial service as pairs of awaitable and
 * blocking calls. The operations cover copy, create, discard, reads, revisions, id lookups,
 * paging, report email forms, move to draft, queued or direct report email, and update. Each pair
 * passes its command or request to the injected sender's POST with "financial", "salesOrderQuote"
 * and an operation name, so reads and writes alike go out as POST. The blocking member logs any
 * exception at warning level and rethrows it. The async member returns the sender's task unawaited
 * and adds no logging. Service exposes this instance to the base WebClient as the async client.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;

    internal class SalesOrderQuoteApiServiceClient :
        WebClient<ISalesOrderQuoteApiServiceAsyncClient>,
        ISalesOrderQuoteApiServiceAsyncClient,
        ISalesOrderQuoteApiServiceClient
    {
        public SalesOrderQuoteApiServiceClient(WebClientConfiguration config, ILog<SalesOrderQuoteApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service returns this object itself, so the base class and callers of the async interface
        /// reach the methods declared below.
        /// </summary>
        public override ISalesOrderQuoteApiServiceAsyncClient Service => this;

        /// <summary>
        /// This is the async twin of CopySalesOrderQuote. Its operation string must match the
        /// blocking version's, or the two forms would reach different operations.
        /// </summary>
        public Task<Response<CopySalesOrderQuoteResult>> CopySalesOrderQuoteAsync(CopySalesOrderQuoteCommand command)
        {
            // The task comes straight from the sender. An exception it carries is raised only
            // where the caller awaits it, so it is never logged by this class.
            var task = _httpSender.PostAsync<Response<CopySalesOrderQuoteResult>>(command, "financial", "salesOrderQuote", "copySalesOrderQuote");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CopySalesOrderQuoteResult> CopySalesOrderQuote(CopySalesOrderQuoteCommand command)
        {
            try
            {
                // The call blocks until the sender returns the typed Response. Only exceptions
                // thrown by the sender reach the catch; a failure reported inside the Response
                // passes through untouched.
                return _httpSender.Post<Response<CopySalesOrderQuoteResult>>(command, "financial", "salesOrderQuote", "copySalesOrderQuote");
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type, message, stack trace and inner
                // exceptions, which gives the warning more to work with than the message alone.
                _log.Warn(ex.ToString());
                // A bare throw keeps the original stack trace, so callers see the sender's failure
                // point rather than this line.
                throw;
            }
        }

        /// <summary>
        /// Create returns its own CreateSalesOrderQuoteResult type, unlike the attachment client's
        /// CreateResult.
        /// </summary>
        public Task<Response<CreateSalesOrderQuoteResult>> CreateSalesOrderQuoteAsync(CreateSalesOrderQuoteCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateSalesOrderQuoteResult>>(command, "financial", "salesOrderQuote", "createSalesOrderQuote");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateSalesOrderQuoteResult> CreateSalesOrderQuote(CreateSalesOrderQuoteCommand command)
        {
            try
            {
                // This uses the same three strings as CreateSalesOrderQuoteAsync above; keep both
                // in step when renaming the operation.
                return _httpSender.Post<Response<CreateSalesOrderQuoteResult>>(command, "financial", "salesOrderQuote", "createSalesOrderQuote");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Discard returns Response&lt;Unit&gt;, so the caller gets only the response wrapper with
        /// no result payload.
        /// </summary>
        public Task<Response<Unit>> DiscardSalesOrderQuoteAsync(DiscardSalesOrderQuoteCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderQuote", "discardSalesOrderQuote");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> DiscardSalesOrderQuote(DiscardSalesOrderQuoteCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderQuote", "discardSalesOrderQuote");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// A single-quote read also goes through POST, passing the request object to the sender, as
        /// every call in this class does.
        /// </summary>
        public Task<Response<GetResult<SalesOrderQuote>>> GetSalesOrderQuoteAsync(GetSalesOrderQuoteRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<SalesOrderQuote>>>(request, "financial", "salesOrderQuote", "getSalesOrderQuote");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<SalesOrderQuote>> GetSalesOrderQuote(GetSalesOrderQuoteRequest request)
        {
            try
            {
                // The result is a GetResult wrapping one SalesOrderQuote inside the Response.
                return _httpSender.Post<Response<GetResult<SalesOrderQuote>>>(request, "financial", "salesOrderQuote", "getSalesOrderQuote");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The singular form returns one FinancialReportEmailForm. The plural operation below
        /// returns a ReportEmailForms object, and each form has its own request type and operation
        /// name.
        /// </summary>
        public Task<Response<FinancialReportEmailForm>> GetSalesOrderQuoteReportEmailFormAsync(GetSalesOrderQuoteReportEmailFormRequest request)
        {
            var task = _httpSender.PostAsync<Response<FinancialReportEmailForm>>(request, "financial", "salesOrderQuote", "getSalesOrderQuoteReportEmailForm");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<FinancialReportEmailForm> GetSalesOrderQuoteReportEmailForm(GetSalesOrderQuoteReportEmailFormRequest request)
        {
            try
            {
                return _httpSender.Post<Response<FinancialReportEmailForm>>(request, "financial", "salesOrderQuote", "getSalesOrderQuoteReportEmailForm");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The operation name differs from the singular one only by its trailing "s". A typo here
        /// would silently target the other operation.
        /// </summary>
        public Task<Response<ReportEmailForms>> GetSalesOrderQuoteReportEmailFormsAsync(GetSalesOrderQuoteReportEmailFormsRequest request)
        {
            var task = _httpSender.PostAsync<Response<ReportEmailForms>>(request, "financial", "salesOrderQuote", "getSalesOrderQuoteReportEmailForms");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<ReportEmailForms> GetSalesOrderQuoteReportEmailForms(GetSalesOrderQuoteReportEmailFormsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ReportEmailForms>>(request, "financial", "salesOrderQuote", "getSalesOrderQuoteReportEmailForms");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Revisions come back as a GetListResult of SalesOrderQuote, the same element type a
        /// single read returns.
        /// </summary>
        public Task<Response<GetListResult<SalesOrderQuote>>> GetSalesOrderQuoteRevisionsAsync(GetSalesOrderQuoteRevisionsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetListResult<SalesOrderQuote>>>(request, "financial", "salesOrderQuote", "getSalesOrderQuoteRevisions");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetListResult<SalesOrderQuote>> GetSalesOrderQuoteRevisions(GetSalesOrderQuoteRevisionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<SalesOrderQuote>>>(request, "financial", "salesOrderQuote", "getSalesOrderQuoteRevisions");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The result is an IList of KeyedResult with an int key, so each returned quote arrives
        /// paired with its key rather than as a bare list.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, SalesOrderQuote>>>> GetSalesOrderQuotesByIdsAsync(GetSalesOrderQuotesByIdsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, SalesOrderQuote>>>>(request, "financial", "salesOrderQuote", "getSalesOrderQuotesByIds");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<KeyedResult<int, SalesOrderQuote>>> GetSalesOrderQuotesByIds(GetSalesOrderQuotesByIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, SalesOrderQuote>>>>(request, "financial", "salesOrderQuote", "getSalesOrderQuotesByIds");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The paged fetch returns its own GetSalesOrderQuotesPageResult type rather than a
        /// GetListResult.
        /// </summary>
        public Task<Response<GetSalesOrderQuotesPageResult>> GetSalesOrderQuotesPageAsync(GetSalesOrderQuotesPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetSalesOrderQuotesPageResult>>(request, "financial", "salesOrderQuote", "getSalesOrderQuotesPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetSalesOrderQuotesPageResult> GetSalesOrderQuotesPage(GetSalesOrderQuotesPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetSalesOrderQuotesPageResult>>(request, "financial", "salesOrderQuote", "getSalesOrderQuotesPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Move-to-draft returns only the Unit wrapper, like discard.
        /// </summary>
        public Task<Response<Unit>> MoveSalesOrderQuoteToDraftAsync(MoveSalesOrderQuoteToDraftCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderQuote", "moveSalesOrderQuoteToDraft");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> MoveSalesOrderQuoteToDraft(MoveSalesOrderQuoteToDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderQuote", "moveSalesOrderQuoteToDraft");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The result type is written as Communication.Web.ServiceClients. C# resolves this through
        /// the enclosing Qualara namespace to Qualara.Communication.Web.ServiceClients, because
        /// this file has no using directive for that namespace.
        /// </summary>
        public Task<Response<Communication.Web.ServiceClients.QueueEmailWithReportResult>> QueueSalesOrderQuoteReportByEmailAsync(QueueSalesOrderQuoteReportByEmailCommand command)
        {
            var task = _httpSender.PostAsync<Response<Communication.Web.ServiceClients.QueueEmailWithReportResult>>(command, "financial", "salesOrderQuote", "queueSalesOrderQuoteReportByEmail");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Communication.Web.ServiceClients.QueueEmailWithReportResult> QueueSalesOrderQuoteReportByEmail(QueueSalesOrderQuoteReportByEmailCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Communication.Web.ServiceClients.QueueEmailWithReportResult>>(command, "financial", "salesOrderQuote", "queueSalesOrderQuoteReportByEmail");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sending directly returns a SendEmailResult from the same Communication namespace,
        /// whereas the queue operation above returns a QueueEmailWithReportResult.
        /// </summary>
        public Task<Response<Communication.Web.ServiceClients.SendEmailResult>> SendSalesOrderQuoteReportByEmailAsync(SendSalesOrderQuoteReportByEmailCommand command)
        {
            var task = _httpSender.PostAsync<Response<Communication.Web.ServiceClients.SendEmailResult>>(command, "financial", "salesOrderQuote", "sendSalesOrderQuoteReportByEmail");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Communication.Web.ServiceClients.SendEmailResult> SendSalesOrderQuoteReportByEmail(SendSalesOrderQuoteReportByEmailCommand command)
        {
            try
            {
                // This is the same operation string as the async form. The blocking and async
                // forms must name the same server operation.
                return _httpSender.Post<Response<Communication.Web.ServiceClients.SendEmailResult>>(command, "financial", "salesOrderQuote", "sendSalesOrderQuoteReportByEmail");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update returns its own UpdateSalesOrderQuoteResult type.
        /// </summary>
        public Task<Response<UpdateSalesOrderQuoteResult>> UpdateSalesOrderQuoteAsync(UpdateSalesOrderQuoteCommand command)
        {
            var task = _httpSender.PostAsync<Response<UpdateSalesOrderQuoteResult>>(command, "financial", "salesOrderQuote", "updateSalesOrderQuote");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<UpdateSalesOrderQuoteResult> UpdateSalesOrderQuote(UpdateSalesOrderQuoteCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UpdateSalesOrderQuoteResult>>(command, "financial", "salesOrderQuote", "updateSalesOrderQuote");
            }
            catch (Exception ex)
            {
                // This logs the failure at warning level only, then rethrows, so the caller still
                // decides how the error is handled.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
