/*
 * Forwards invoice operations to a remote service by handing each command or request object to an
 * injected sender, together with the fixed strings "financial" and "invoice" and one operation
 * name. Every operation appears twice: an asynchronous method that returns the sender's PostAsync
 * task directly, and a synchronous method that calls the sender's Post, writes any exception to
 * the log at warning level and rethrows it. The only shared state is the sender and log inherited
 * from the WebClient base, and no method depends on an earlier call having been made. Each result
 * comes back wrapped in Response<T>, where T ranges from a bare int to paged, listed or keyed
 * invoice results.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using Qualara.Accounting.Web.ServiceClients;
    using Qualara.Communication.Web.ServiceClients;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Audit;
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Internal, so only code in the same assembly can use it. The class satisfies both the
    /// asynchronous and the synchronous client interfaces itself, and its base class is
    /// parameterised on the asynchronous interface that Service hands out.
    /// </summary>
    internal class InvoiceApiServiceClient : WebClient<IInvoiceApiServiceAsyncClient>, IInvoiceApiServiceAsyncClient, IInvoiceApiServiceClient
    {
        #region Constructors and Destructors

        /// <summary>
        /// Adds nothing of its own: the configuration, typed logger and sender go straight to the
        /// base constructor. The _log and _httpSender members used below are not declared in this
        /// class, so they come from the base.
        /// </summary>
        public InvoiceApiServiceClient(WebClientConfiguration config, ILog<InvoiceApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Overrides the base accessor so that the asynchronous view of the client is this very
        /// instance rather than a separate object.
        /// </summary>
        public override IInvoiceApiServiceAsyncClient Service
        {
            get
            {
                // Returning this works because the class implements IInvoiceApiServiceAsyncClient
                // directly, so no wrapper or proxy is built and every read yields the same
                // reference.
                return this;
            }
        }

        #endregion

        #region Implementation of InvoiceApiServiceClient

        /// <summary>
        /// Passes the command through unchanged with the operation name bookInvoice. Nothing is
        /// validated here, so a null command reaches the sender as it is.
        /// </summary>
        public Task<Response<InvoiceBookResult>> BookInvoiceAsync(BookInvoiceCommand command)
        {
            // The generic argument fixes the task's result type to Response<InvoiceBookResult>,
            // and it has to match the synchronous twin below so that both interfaces agree.
            var task = _httpSender.PostAsync<Response<InvoiceBookResult>>(command, "financial", "invoice", "bookInvoice");
            task.ConfigureAwait(false);
            // The task is returned without being awaited, so this method builds no async state
            // machine. Exceptions stored in the task surface only when the caller awaits it, and
            // none of them pass through _log.
            return task;
        }

        /// <summary>
        /// Blocking counterpart of BookInvoiceAsync that uses the same three strings. The two
        /// methods therefore differ only in threading and in whether failures are logged.
        /// </summary>
        public Response<InvoiceBookResult> BookInvoice(BookInvoiceCommand command)
        {
            // The try covers only the sender call, and the catch exists to record the failure
            // before it leaves this client.
            try
            {
                return _httpSender.Post<Response<InvoiceBookResult>>(command, "financial", "invoice", "bookInvoice");
            }
            catch (Exception ex)
            {
                // ToString is logged rather than Message, so the warning keeps the exception type,
                // the stack trace and any inner exceptions.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the original exception object with its stack trace intact,
                // so callers can still catch its real type. Writing throw ex instead would reset
                // the trace to this line.
                throw;
            }
        }

        /// <summary>
        /// Sends a CancelEPayPaymentCommand under cancelEPayPayment and gives the caller the
        /// pending Response&lt;CancelEPayPaymentResult&gt; task untouched.
        /// </summary>
        public Task<Response<CancelEPayPaymentResult>> CancelEPayPaymentAsync(CancelEPayPaymentCommand command)
        {
            var task = _httpSender.PostAsync<Response<CancelEPayPaymentResult>>(command, "financial", "invoice", "cancelEPayPayment");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Uses the same operation name as the asynchronous version. If Post throws, the exception
        /// text is written at warning level and the same exception keeps travelling upward.
        /// </summary>
        public Response<CancelEPayPaymentResult> CancelEPayPayment(CancelEPayPaymentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CancelEPayPaymentResult>>(command, "financial", "invoice", "cancelEPayPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Capture has its own result type, CapturePaymentResult, separate from the cancel result
        /// above, even though both go out with the invoice string.
        /// </summary>
        public Task<Response<CapturePaymentResult>> CapturePaymentAsync(CapturePaymentCommand command)
        {
            var task = _httpSender.PostAsync<Response<CapturePaymentResult>>(command, "financial", "invoice", "capturePayment");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The calling thread is held for as long as the sender's Post takes to return. That cost
        /// is the reason callers that can await should prefer CapturePaymentAsync.
        /// </summary>
        public Response<CapturePaymentResult> CapturePayment(CapturePaymentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CapturePaymentResult>>(command, "financial", "invoice", "capturePayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Copying uses the operation name copyInvoice and yields CopyInvoiceResult. This method
        /// reads nothing from the command, so whatever selects the source invoice lives entirely
        /// inside that object.
        /// </summary>
        public Task<Response<CopyInvoiceResult>> CopyInvoiceAsync(CopyInvoiceCommand command)
        {
            var task = _httpSender.PostAsync<Response<CopyInvoiceResult>>(command, "financial", "invoice", "copyInvoice");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The log entry carries only the exception text and no operation name, so in the logs the
        /// stack trace is what tells a failed copy apart from any other call's warning.
        /// </summary>
        public Response<CopyInvoiceResult> CopyInvoice(CopyInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CopyInvoiceResult>>(command, "financial", "invoice", "copyInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Note the return type: createInvoiceAndReserve answers with CreateInvoiceResult, whereas
        /// createInvoice below answers with a bare int, so callers cannot swap one call for the
        /// other.
        /// </summary>
        public Task<Response<CreateInvoiceResult>> CreateInvoiceAndReserveAsync(CreateInvoiceAndReserveCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateInvoiceResult>>(command, "financial", "invoice", "createInvoiceAndReserve");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking create-and-reserve. A thrown exception reaches the caller only after _log has
        /// recorded it, and the warning is written even if the caller then handles the exception.
        /// </summary>
        public Response<CreateInvoiceResult> CreateInvoiceAndReserve(CreateInvoiceAndReserveCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateInvoiceResult>>(command, "financial", "invoice", "createInvoiceAndReserve");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The int payload is passed on exactly as the sender returns it inside
        /// Response&lt;int&gt;. This client gives it no meaning and performs no range check.
        /// </summary>
        public Task<Response<int>> CreateInvoiceAsync(CreateInvoiceCommand command)
        {
            var task = _httpSender.PostAsync<Response<int>>(command, "financial", "invoice", "createInvoice");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Exceptions from the sender are never turned into a Response value here. Whatever Post
        /// throws stays an exception for the caller to catch.
        /// </summary>
        public Response<int> CreateInvoice(CreateInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "financial", "invoice", "createInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// discardInvoice returns a DiscardInvoiceResult. Nothing changes locally when the call
        /// completes, because this class keeps no state beyond its inherited sender and log.
        /// </summary>
        public Task<Response<DiscardInvoiceResult>> DiscardInvoiceAsync(DiscardInvoiceCommand command)
        {
            var task = _httpSender.PostAsync<Response<DiscardInvoiceResult>>(command, "financial", "invoice", "discardInvoice");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Because the exception is rethrown after logging, deciding whether to retry a failed
        /// discard is left to the caller.
        /// </summary>
        public Response<DiscardInvoiceResult> DiscardInvoice(DiscardInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DiscardInvoiceResult>>(command, "financial", "invoice", "discardInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Although it is a query, it still goes through PostAsync with the request object, just
        /// like the commands. The nested type means the caller unwraps Response, then GetResult,
        /// then the List to reach the DraftEntrySource items.
        /// </summary>
        public Task<Response<GetResult<List<DraftEntrySource>>>> GetCalculatedInvoiceAccountingRecordsAsync(GetCalculatedInvoiceAccountingRecordsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<List<DraftEntrySource>>>>(request, "financial", "invoice", "getCalculatedInvoiceAccountingRecords");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The payload here is a concrete List, so callers can modify it, unlike the IReadOnlyList
        /// results returned by the sales-order text-line and purchase-back queries further down.
        /// </summary>
        public Response<GetResult<List<DraftEntrySource>>> GetCalculatedInvoiceAccountingRecords(GetCalculatedInvoiceAccountingRecordsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<List<DraftEntrySource>>>>(request, "financial", "invoice", "getCalculatedInvoiceAccountingRecords");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Fetches contra account settings as a GetContraAccountSettingsResult under
        /// getContraAccountSettings, with the request forwarded unchanged.
        /// </summary>
        public Task<Response<GetContraAccountSettingsResult>> GetContraAccountSettingsAsync(GetContraAccountSettingsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetContraAccountSettingsResult>>(request, "financial", "invoice", "getContraAccountSettings");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Catches every Exception type, not only transport failures, so a failure inside the
        /// sender's own processing is also logged before being rethrown.
        /// </summary>
        public Response<GetContraAccountSettingsResult> GetContraAccountSettings(GetContraAccountSettingsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetContraAccountSettingsResult>>(request, "financial", "invoice", "getContraAccountSettings");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The payload is a DateTimeOffset. Whatever offset the sender's result holds reaches the
        /// caller unchanged, because this client does no date handling.
        /// </summary>
        public Task<Response<DateTimeOffset>> GetDefaultInvoicePaymentDueDateAsync(GetDefaultInvoicePaymentDueDateRequest request)
        {
            var task = _httpSender.PostAsync<Response<DateTimeOffset>>(request, "financial", "invoice", "getDefaultInvoicePaymentDueDate");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Takes the same request type as the asynchronous form. Renaming
        /// getDefaultInvoicePaymentDueDate in one of the two methods without the other would make
        /// the pair target different operations.
        /// </summary>
        public Response<DateTimeOffset> GetDefaultInvoicePaymentDueDate(GetDefaultInvoicePaymentDueDateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<DateTimeOffset>>(request, "financial", "invoice", "getDefaultInvoicePaymentDueDate");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This is one of three single-invoice lookups that all return GetResult&lt;Invoice&gt;.
        /// They differ only in request type and operation name: getInvoice, getInvoiceByIdentifier
        /// and getInvoiceByNumericIdentifier.
        /// </summary>
        public Task<Response<GetResult<Invoice>>> GetInvoiceAsync(GetInvoiceRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<Invoice>>>(request, "financial", "invoice", "getInvoice");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Before using the Invoice, callers must look inside both the Response and the GetResult
        /// wrapper, since this method hands back the sender's result as it is.
        /// </summary>
        public Response<GetResult<Invoice>> GetInvoice(GetInvoiceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Invoice>>>(request, "financial", "invoice", "getInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Audit logs arrive as a GetAuditLogPageResult page rather than as Invoice data, although
        /// they use the same "financial" and "invoice" strings.
        /// </summary>
        public Task<Response<GetAuditLogPageResult>> GetInvoiceAuditLogsAsync(GetInvoiceAuditLogsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetAuditLogPageResult>>(request, "financial", "invoice", "getInvoiceAuditLogs");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Any paging input sits in the request object, which this method forwards without reading
        /// or adjusting it.
        /// </summary>
        public Response<GetAuditLogPageResult> GetInvoiceAuditLogs(GetInvoiceAuditLogsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetAuditLogPageResult>>(request, "financial", "invoice", "getInvoiceAuditLogs");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Looks up one invoice under getInvoiceByIdentifier. For many invoices at once,
        /// getInvoicesByIdentifiers below returns string-keyed results in a single call.
        /// </summary>
        public Task<Response<GetResult<Invoice>>> GetInvoiceByIdentifierAsync(GetInvoiceByIdentifierRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<Invoice>>>(request, "financial", "invoice", "getInvoiceByIdentifier");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Apart from the operation name and request type, this synchronous lookup is identical to
        /// getInvoice, including the log-and-rethrow handling.
        /// </summary>
        public Response<GetResult<Invoice>> GetInvoiceByIdentifier(GetInvoiceByIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Invoice>>>(request, "financial", "invoice", "getInvoiceByIdentifier");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Lookup under getInvoiceByNumericIdentifier, which shares the GetResult&lt;Invoice&gt;
        /// shape with getInvoice, so callers can reuse the same unwrapping for all three lookups.
        /// </summary>
        public Task<Response<GetResult<Invoice>>> GetInvoiceByNumericIdentifierAsync(GetInvoiceByNumericIdentifierRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<Invoice>>>(request, "financial", "invoice", "getInvoiceByNumericIdentifier");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous numeric-identifier lookup. Failures are logged once here and then propagate
        /// unchanged.
        /// </summary>
        public Response<GetResult<Invoice>> GetInvoiceByNumericIdentifier(GetInvoiceByNumericIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Invoice>>>(request, "financial", "invoice", "getInvoiceByNumericIdentifier");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns GetListResult, a different wrapper from the GetResult&lt;List&lt;...&gt;&gt;
        /// used for the accounting-records query, so unwrapping code for one does not fit the
        /// other.
        /// </summary>
        public Task<Response<GetListResult<CustomerSubscriptionReferenceInfo>>> GetInvoiceCustomerSubscriptionsAsync(GetInvoiceCustomerSubscriptionsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetListResult<CustomerSubscriptionReferenceInfo>>>(request, "financial", "invoice", "getInvoiceCustomerSubscriptions");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking fetch of CustomerSubscriptionReferenceInfo items. It sends the same request
        /// type as the asynchronous version under the same operation name.
        /// </summary>
        public Response<GetListResult<CustomerSubscriptionReferenceInfo>> GetInvoiceCustomerSubscriptions(GetInvoiceCustomerSubscriptionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<CustomerSubscriptionReferenceInfo>>>(request, "financial", "invoice", "getInvoiceCustomerSubscriptions");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike getInvoiceCustomerSubscriptions, this operation yields a single
        /// InvoiceCustomerSubscriptionsContext inside GetResult, not a list.
        /// </summary>
        public Task<Response<GetResult<InvoiceCustomerSubscriptionsContext>>> GetInvoiceCustomerSubscriptionsContextAsync(GetInvoiceCustomerSubscriptionsContextRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<InvoiceCustomerSubscriptionsContext>>>(request, "financial", "invoice", "getInvoiceCustomerSubscriptionsContext");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous context fetch. A failure is written to the log as a warning and then
        /// rethrown, so the caller never receives a partial result from this method.
        /// </summary>
        public Response<GetResult<InvoiceCustomerSubscriptionsContext>> GetInvoiceCustomerSubscriptionsContext(GetInvoiceCustomerSubscriptionsContextRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<InvoiceCustomerSubscriptionsContext>>>(request, "financial", "invoice", "getInvoiceCustomerSubscriptionsContext");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Instance rentals come back as a GetListResult of SalesProductInstanceRentalInfo, the
        /// same wrapper the subscriptions list uses.
        /// </summary>
        public Task<Response<GetListResult<SalesProductInstanceRentalInfo>>> GetInvoiceInstanceRentalsAsync(GetInvoiceInstanceRentalsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetListResult<SalesProductInstanceRentalInfo>>>(request, "financial", "invoice", "getInvoiceInstanceRentals");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking rentals fetch. The thread waits on Post, and any exception passes through _log
        /// before it reaches the caller.
        /// </summary>
        public Response<GetListResult<SalesProductInstanceRentalInfo>> GetInvoiceInstanceRentals(GetInvoiceInstanceRentalsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<SalesProductInstanceRentalInfo>>>(request, "financial", "invoice", "getInvoiceInstanceRentals");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Singular form: this operation returns one FinancialReportEmailForm under
        /// getInvoiceReportEmailForm, while the plural operation just below returns a
        /// ReportEmailForms object.
        /// </summary>
        public Task<Response<FinancialReportEmailForm>> GetInvoiceReportEmailFormAsync(GetInvoiceReportEmailFormRequest request)
        {
            var task = _httpSender.PostAsync<Response<FinancialReportEmailForm>>(request, "financial", "invoice", "getInvoiceReportEmailForm");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous single email form. The request is forwarded untouched, and a null request is
        /// not caught here.
        /// </summary>
        public Response<FinancialReportEmailForm> GetInvoiceReportEmailForm(GetInvoiceReportEmailFormRequest request)
        {
            try
            {
                return _httpSender.Post<Response<FinancialReportEmailForm>>(request, "financial", "invoice", "getInvoiceReportEmailForm");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Plural counterpart under getInvoiceReportEmailForms. Its payload type is
        /// ReportEmailForms rather than a list of FinancialReportEmailForm, so the two operations
        /// are not interchangeable.
        /// </summary>
        public Task<Response<ReportEmailForms>> GetInvoiceReportEmailFormsAsync(GetInvoiceReportEmailFormsRequest request)
        {
            var task = _httpSender.PostAsync<Response<ReportEmailForms>>(request, "financial", "invoice", "getInvoiceReportEmailForms");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking fetch of the email forms. Its catch block is the same warn-and-rethrow block
        /// found in every synchronous method.
        /// </summary>
        public Response<ReportEmailForms> GetInvoiceReportEmailForms(GetInvoiceReportEmailFormsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ReportEmailForms>>(request, "financial", "invoice", "getInvoiceReportEmailForms");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Batch lookup returning IList&lt;KeyedResult&lt;string, Invoice&gt;&gt;. Each element
        /// pairs a string key with an invoice, so callers should match results by key rather than
        /// by their position in the list.
        /// </summary>
        public Task<Response<IList<KeyedResult<string, Invoice>>>> GetInvoicesByIdentifiersAsync(GetInvoicesByIdentifiersRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<string, Invoice>>>>(request, "financial", "invoice", "getInvoicesByIdentifiers");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous batch by string identifiers. One round trip covers the whole request, so a
        /// single exception fails the entire batch.
        /// </summary>
        public Response<IList<KeyedResult<string, Invoice>>> GetInvoicesByIdentifiers(GetInvoicesByIdentifiersRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<string, Invoice>>>>(request, "financial", "invoice", "getInvoicesByIdentifiers");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Follows the same batch pattern with int keys instead of string keys, sent as
        /// getInvoicesByIds.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, Invoice>>>> GetInvoicesByIdsAsync(GetInvoicesByIdsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, Invoice>>>>(request, "financial", "invoice", "getInvoicesByIds");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking batch by int ids. Like its asynchronous form, it returns the list exactly as
        /// the sender produced it.
        /// </summary>
        public Response<IList<KeyedResult<int, Invoice>>> GetInvoicesByIds(GetInvoicesByIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, Invoice>>>>(request, "financial", "invoice", "getInvoicesByIds");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The sales-order lookup returns a plain IList&lt;Invoice&gt; with no GetResult or key
        /// wrapper around the items.
        /// </summary>
        public Task<Response<IList<Invoice>>> GetInvoicesBySalesOrderAsync(GetInvoicesBySalesOrderRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<Invoice>>>(request, "financial", "invoice", "getInvoicesBySalesOrder");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous sales-order lookup. Because the items carry no keys, callers have only the
        /// Invoice objects themselves to tell them apart.
        /// </summary>
        public Response<IList<Invoice>> GetInvoicesBySalesOrder(GetInvoicesBySalesOrderRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<Invoice>>>(request, "financial", "invoice", "getInvoicesBySalesOrder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The count arrives wrapped as GetResult&lt;int&gt;, unlike the bare Response&lt;int&gt;
        /// of createInvoice.
        /// </summary>
        public Task<Response<GetResult<int>>> GetInvoicesCountAsync(GetInvoicesCountRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<int>>>(request, "financial", "invoice", "getInvoicesCount");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking count query. Reading the number means unwrapping the Response and then the
        /// GetResult.
        /// </summary>
        public Response<GetResult<int>> GetInvoicesCount(GetInvoicesCountRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<int>>>(request, "financial", "invoice", "getInvoicesCount");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Page query returning GetInvoicesPageResult. Paging values live in the request and result
        /// types, not in this method.
        /// </summary>
        public Task<Response<GetInvoicesPageResult>> GetInvoicesPageAsync(GetInvoicesPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetInvoicesPageResult>>(request, "financial", "invoice", "getInvoicesPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous page fetch. Each call is a separate round trip through Post, with no caching
        /// in this client.
        /// </summary>
        public Response<GetInvoicesPageResult> GetInvoicesPage(GetInvoicesPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetInvoicesPageResult>>(request, "financial", "invoice", "getInvoicesPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Text lines arrive as IReadOnlyList&lt;SalesOrderTextLine&gt;, so callers cannot add or
        /// remove items through the returned interface.
        /// </summary>
        public Task<Response<IReadOnlyList<SalesOrderTextLine>>> GetInvoiceTextLinesForSalesOrderAsync(GetInvoiceTextLinesForSalesOrderRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<SalesOrderTextLine>>>(request, "financial", "invoice", "getInvoiceTextLinesForSalesOrder");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking text-line fetch, with the same result type as the asynchronous form, as the two
        /// interfaces require.
        /// </summary>
        public Response<IReadOnlyList<SalesOrderTextLine>> GetInvoiceTextLinesForSalesOrder(GetInvoiceTextLinesForSalesOrderRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<SalesOrderTextLine>>>(request, "financial", "invoice", "getInvoiceTextLinesForSalesOrder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Purchase-back info is typed read-only as well:
        /// IReadOnlyList&lt;ProductInstancePurchaseBackInfo&gt;.
        /// </summary>
        public Task<Response<IReadOnlyList<ProductInstancePurchaseBackInfo>>> GetProductInstancePurchaseBacksAsync(GetProductInstancePurchaseBacksRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<ProductInstancePurchaseBackInfo>>>(request, "financial", "invoice", "getProductInstancePurchaseBacks");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous purchase-back fetch. If the exception is handled further up, the logged
        /// warning is the only trace left of it.
        /// </summary>
        public Response<IReadOnlyList<ProductInstancePurchaseBackInfo>> GetProductInstancePurchaseBacks(GetProductInstancePurchaseBacksRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<ProductInstancePurchaseBackInfo>>>(request, "financial", "invoice", "getProductInstancePurchaseBacks");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Despite the Lookup prefix, it has the same shape as the queries: a request object goes
        /// in and Response&lt;IList&lt;Invoice&gt;&gt; comes out, sent as
        /// lookupInvoiceAsPaymentSource.
        /// </summary>
        public Task<Response<IList<Invoice>>> LookupInvoiceAsPaymentSourceAsync(LookupInvoiceAsPaymentSourceRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<Invoice>>>(request, "financial", "invoice", "lookupInvoiceAsPaymentSource");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking lookup. It returns the same unkeyed IList&lt;Invoice&gt; shape as the
        /// sales-order query.
        /// </summary>
        public Response<IList<Invoice>> LookupInvoiceAsPaymentSource(LookupInvoiceAsPaymentSourceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<Invoice>>>(request, "financial", "invoice", "lookupInvoiceAsPaymentSource");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Answers with a MarkInvoicePaymentInProgressResultCode instead of a result object, so
        /// callers branch on that code after checking the Response.
        /// </summary>
        public Task<Response<MarkInvoicePaymentInProgressResultCode>> MarkInvoicePaymentInProgressAsync(MarkInvoicePaymentInProgressCommand command)
        {
            var task = _httpSender.PostAsync<Response<MarkInvoicePaymentInProgressResultCode>>(command, "financial", "invoice", "markInvoicePaymentInProgress");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous marking call. The result code is passed through without being interpreted,
        /// and an exception is logged and then rethrown rather than being mapped to a code.
        /// </summary>
        public Response<MarkInvoicePaymentInProgressResultCode> MarkInvoicePaymentInProgress(MarkInvoicePaymentInProgressCommand command)
        {
            try
            {
                return _httpSender.Post<Response<MarkInvoicePaymentInProgressResultCode>>(command, "financial", "invoice", "markInvoicePaymentInProgress");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// markInvoicesDeliveredBy returns Response&lt;Unit&gt;, which carries no payload worth
        /// reading, so callers judge the outcome from the Response wrapper alone.
        /// </summary>
        public Task<Response<Unit>> MarkInvoicesDeliveredByAsync(MarkInvoicesDeliveredByCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "invoice", "markInvoicesDeliveredBy");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking delivery marking. The Unit result means the only extra information on failure
        /// is the thrown exception.
        /// </summary>
        public Response<Unit> MarkInvoicesDeliveredBy(MarkInvoicesDeliveredByCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "invoice", "markInvoicesDeliveredBy");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// moveInvoiceToDraft is another command that returns Unit, forwarded unchanged under its
        /// operation name.
        /// </summary>
        public Task<Response<Unit>> MoveInvoiceToDraftAsync(MoveInvoiceToDraftCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "invoice", "moveInvoiceToDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous move to draft. It adds no check on the command before calling Post.
        /// </summary>
        public Response<Unit> MoveInvoiceToDraft(MoveInvoiceToDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "invoice", "moveInvoiceToDraft");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Queues an emailed report and returns QueueEmailWithReportResult. By contrast,
        /// sendInvoiceReportByEmail further down returns SendEmailResult under its own operation
        /// name.
        /// </summary>
        public Task<Response<QueueEmailWithReportResult>> QueueInvoiceReportByEmailAsync(QueueInvoiceReportByEmailCommand command)
        {
            var task = _httpSender.PostAsync<Response<QueueEmailWithReportResult>>(command, "financial", "invoice", "queueInvoiceReportByEmail");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking queue call. Queuing and sending are separate operations, so calling this method
        /// never triggers sendInvoiceReportByEmail from this client.
        /// </summary>
        public Response<QueueEmailWithReportResult> QueueInvoiceReportByEmail(QueueInvoiceReportByEmailCommand command)
        {
            try
            {
                return _httpSender.Post<Response<QueueEmailWithReportResult>>(command, "financial", "invoice", "queueInvoiceReportByEmail");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Rebooking answers with RebookInvoiceResult, a type separate from the InvoiceBookResult
        /// returned by bookInvoice.
        /// </summary>
        public Task<Response<RebookInvoiceResult>> RebookInvoiceAccountingAsync(RebookInvoiceAccountingCommand command)
        {
            var task = _httpSender.PostAsync<Response<RebookInvoiceResult>>(command, "financial", "invoice", "rebookInvoiceAccounting");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous rebooking under rebookInvoiceAccounting, with the same log-and-rethrow
        /// handling as bookInvoice.
        /// </summary>
        public Response<RebookInvoiceResult> RebookInvoiceAccounting(RebookInvoiceAccountingCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RebookInvoiceResult>>(command, "financial", "invoice", "rebookInvoiceAccounting");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// registerPaymentOnInvoice returns Unit, whereas capturePayment returns a
        /// CapturePaymentResult.
        /// </summary>
        public Task<Response<Unit>> RegisterPaymentOnInvoiceAsync(RegisterPaymentOnInvoiceCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "invoice", "registerPaymentOnInvoice");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking payment registration. The Response wrapper is the caller's only signal that the
        /// call succeeded.
        /// </summary>
        public Response<Unit> RegisterPaymentOnInvoice(RegisterPaymentOnInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "invoice", "registerPaymentOnInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Regulating a purchase-back overprice returns a result code type, as
        /// markInvoicePaymentInProgress does.
        /// </summary>
        public Task<Response<RegulatePurchaseBackOverpriceResultCode>> RegulatePurchaseBackOverpriceAsync(RegulatePurchaseBackOverpriceCommand command)
        {
            var task = _httpSender.PostAsync<Response<RegulatePurchaseBackOverpriceResultCode>>(command, "financial", "invoice", "regulatePurchaseBackOverprice");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous regulation call. The code comes back as the sender's result, without any
        /// mapping in this client.
        /// </summary>
        public Response<RegulatePurchaseBackOverpriceResultCode> RegulatePurchaseBackOverprice(RegulatePurchaseBackOverpriceCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RegulatePurchaseBackOverpriceResultCode>>(command, "financial", "invoice", "regulatePurchaseBackOverprice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This is the first of three repair operations. Only this one returns a result code, while
        /// repairInvoiceAccountingFlowRelation and repairInvoice both return Unit.
        /// </summary>
        public Task<Response<RepairInvoiceAccountingDataResultCode>> RepairInvoiceAccountingDataAsync(RepairInvoiceAccountingDataCommand command)
        {
            var task = _httpSender.PostAsync<Response<RepairInvoiceAccountingDataResultCode>>(command, "financial", "invoice", "repairInvoiceAccountingData");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking accounting-data repair. The exception text is logged before the exception
        /// propagates.
        /// </summary>
        public Response<RepairInvoiceAccountingDataResultCode> RepairInvoiceAccountingData(RepairInvoiceAccountingDataCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RepairInvoiceAccountingDataResultCode>>(command, "financial", "invoice", "repairInvoiceAccountingData");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Flow-relation repair under repairInvoiceAccountingFlowRelation, returning
        /// Response&lt;Unit&gt;.
        /// </summary>
        public Task<Response<Unit>> RepairInvoiceAccountingFlowRelationAsync(RepairInvoiceAccountingFlowRelationCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "invoice", "repairInvoiceAccountingFlowRelation");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous flow-relation repair. The command is forwarded as it is, without any
        /// inspection.
        /// </summary>
        public Response<Unit> RepairInvoiceAccountingFlowRelation(RepairInvoiceAccountingFlowRelationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "invoice", "repairInvoiceAccountingFlowRelation");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// General repair under repairInvoice, also returning Unit, so no repair detail is
        /// available beyond the Response wrapper.
        /// </summary>
        public Task<Response<Unit>> RepairInvoiceAsync(RepairInvoiceCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "invoice", "repairInvoice");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking general repair. Like every synchronous method here, it holds the calling thread
        /// until Post returns or throws.
        /// </summary>
        public Response<Unit> RepairInvoice(RepairInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "invoice", "repairInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// retryInvoiceAccountingBooking yields a RetryInvoiceAccountingBookingResultCode, so
        /// callers check that code to learn how the retry ended.
        /// </summary>
        public Task<Response<RetryInvoiceAccountingBookingResultCode>> RetryInvoiceAccountingBookingAsync(RetryInvoiceAccountingBookingCommand command)
        {
            var task = _httpSender.PostAsync<Response<RetryInvoiceAccountingBookingResultCode>>(command, "financial", "invoice", "retryInvoiceAccountingBooking");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous retry. The method itself makes one attempt per call, with no retry loop in
        /// this client.
        /// </summary>
        public Response<RetryInvoiceAccountingBookingResultCode> RetryInvoiceAccountingBooking(RetryInvoiceAccountingBookingCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RetryInvoiceAccountingBookingResultCode>>(command, "financial", "invoice", "retryInvoiceAccountingBooking");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sends a report email under sendInvoiceReportByEmail and returns SendEmailResult.
        /// </summary>
        public Task<Response<SendEmailResult>> SendInvoiceReportByEmailAsync(SendInvoiceReportByEmailCommand command)
        {
            var task = _httpSender.PostAsync<Response<SendEmailResult>>(command, "financial", "invoice", "sendInvoiceReportByEmail");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking send. A thrown exception is logged and rethrown, so the caller learns of the
        /// failure through the exception, not through the SendEmailResult.
        /// </summary>
        public Response<SendEmailResult> SendInvoiceReportByEmail(SendInvoiceReportByEmailCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SendEmailResult>>(command, "financial", "invoice", "sendInvoiceReportByEmail");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Moves a sales order payment onto an invoice under transferSalesOrderPaymentToInvoice and
        /// returns TransferSalesOrderPaymentToInvoiceResult.
        /// </summary>
        public Task<Response<TransferSalesOrderPaymentToInvoiceResult>> TransferSalesOrderPaymentToInvoiceAsync(TransferSalesOrderPaymentToInvoiceCommand command)
        {
            var task = _httpSender.PostAsync<Response<TransferSalesOrderPaymentToInvoiceResult>>(command, "financial", "invoice", "transferSalesOrderPaymentToInvoice");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous transfer, with the same operation name and result type as the asynchronous
        /// form.
        /// </summary>
        public Response<TransferSalesOrderPaymentToInvoiceResult> TransferSalesOrderPaymentToInvoice(TransferSalesOrderPaymentToInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Response<TransferSalesOrderPaymentToInvoiceResult>>(command, "financial", "invoice", "transferSalesOrderPaymentToInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// updateInvoice returns UpdateInvoiceResult through the task handed back to the caller.
        /// </summary>
        public Task<Response<UpdateInvoiceResult>> UpdateInvoiceAsync(UpdateInvoiceCommand command)
        {
            var task = _httpSender.PostAsync<Response<UpdateInvoiceResult>>(command, "financial", "invoice", "updateInvoice");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// This last pair shows the pattern any new operation should follow: the same two leading
        /// strings, one operation name used identically in both methods, matching result types, and
        /// the warn-and-rethrow block only on the synchronous side.
        /// </summary>
        public Response<UpdateInvoiceResult> UpdateInvoice(UpdateInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UpdateInvoiceResult>>(command, "financial", "invoice", "updateInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion
    }
}
