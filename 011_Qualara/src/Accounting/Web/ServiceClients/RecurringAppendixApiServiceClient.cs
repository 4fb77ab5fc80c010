/*
 * Wraps each remote recurring-appendix operation as a pair of methods: an awaitable one that
 * returns the sender's task, and a blocking one that returns the deserialized Response. Both
 * methods of a pair post their request or command with the fixed strings "accounting" and
 * "recurringAppendix" plus one operation name. Reads are sent as POST just like commands. Only the
 * blocking methods catch failures; they write the full exception text as a warning and rethrow it,
 * so only the blocking path leaves a log entry.
 */
using Qualara.Core.Contract.Api.Audit;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// One instance serves both the async and the sync client interface. Any change to an operation
    /// name or result type must therefore be made in both methods of a pair, or the two will stop
    /// matching.
    /// </summary>
    internal class RecurringAppendixApiServiceClient : WebClient<IRecurringAppendixApiServiceAsyncClient>, IRecurringAppendixApiServiceAsyncClient, IRecurringAppendixApiServiceClient
    {
        /// <summary>
        /// Passes the configuration, the typed logger and the HTTP sender straight to the base
        /// class. The _log and _httpSender members used below are not declared here, so they are
        /// inherited from it.
        /// </summary>
        public RecurringAppendixApiServiceClient(WebClientConfiguration config, ILog<RecurringAppendixApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }
        
        /// <summary>
        /// Returning this means the async surface the base class publishes is these same methods,
        /// not a separate object.
        /// </summary>
        public override IRecurringAppendixApiServiceAsyncClient Service => this;
        
        /// <summary>
        /// Copying returns a CreateResult, the same result type the create operation below returns.
        /// </summary>
        public Task<Response<CreateResult>> CopyRecurringAppendixTemplateAsync(CopyRecurringAppendixTemplateCommand command)
        {
            // There is no try/catch here, so whatever PostAsync throws or faults with reaches the
            // caller without a warning being logged.
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "accounting", "recurringAppendix", "copyRecurringAppendixTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CopyRecurringAppendixTemplate(CopyRecurringAppendixTemplateCommand command)
        {
            // ex.ToString() records the exception type, message and stack trace at warning level.
            // The bare throw then rethrows the same exception with its original stack trace, and
            // every blocking method below repeats this pattern.
            try { return _httpSender.Post<Response<CreateResult>>(command, "accounting", "recurringAppendix", "copyRecurringAppendixTemplate"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        public Task<Response<CreateResult>> CreateRecurringAppendixTemplateAsync(CreateRecurringAppendixTemplateCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "accounting", "recurringAppendix", "createRecurringAppendixTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreateRecurringAppendixTemplate(CreateRecurringAppendixTemplateCommand command)
        {
            try { return _httpSender.Post<Response<CreateResult>>(command, "accounting", "recurringAppendix", "createRecurringAppendixTemplate"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// Deletion reports its outcome as a DeleteResultCode inside the Response rather than as a
        /// CreateResult or Unit, leaving the caller a code to inspect.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteRecurringAppendixTemplateAsync(DeleteRecurringAppendixTemplateCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "accounting", "recurringAppendix", "deleteRecurringAppendixTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<DeleteResultCode> DeleteRecurringAppendixTemplate(DeleteRecurringAppendixTemplateCommand command)
        {
            try { return _httpSender.Post<Response<DeleteResultCode>>(command, "accounting", "recurringAppendix", "deleteRecurringAppendixTemplate"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// The single-item reads in this client (occurrence, template, and template from appendix)
        /// wrap their payload in GetResult inside Response, so callers unwrap two layers.
        /// </summary>
        public Task<Response<GetResult<RecurringAppendixOccurrenceInfo>>> GetRecurringAppendixOccurrenceAsync(GetRecurringAppendixOccurrenceRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<RecurringAppendixOccurrenceInfo>>>(request, "accounting", "recurringAppendix", "getRecurringAppendixOccurrence");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<RecurringAppendixOccurrenceInfo>> GetRecurringAppendixOccurrence(GetRecurringAppendixOccurrenceRequest request)
        {
            try { return _httpSender.Post<Response<GetResult<RecurringAppendixOccurrenceInfo>>>(request, "accounting", "recurringAppendix", "getRecurringAppendixOccurrence"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// Occurrence dates come back as a read-only list of DateTime values inside Response, with
        /// no GetResult layer in between.
        /// </summary>
        public Task<Response<IReadOnlyList<DateTime>>> GetRecurringAppendixOccurrenceDatesAsync(GetRecurringAppendixOccurrenceDatesRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<DateTime>>>(request, "accounting", "recurringAppendix", "getRecurringAppendixOccurrenceDates");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IReadOnlyList<DateTime>> GetRecurringAppendixOccurrenceDates(GetRecurringAppendixOccurrenceDatesRequest request)
        {
            try { return _httpSender.Post<Response<IReadOnlyList<DateTime>>>(request, "accounting", "recurringAppendix", "getRecurringAppendixOccurrenceDates"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// Paged occurrence reads use their own RecurringAppendixOccurrencePagedResult type rather
        /// than a GetResult wrapper.
        /// </summary>
        public Task<Response<RecurringAppendixOccurrencePagedResult>> GetRecurringAppendixOccurrencePageAsync(GetRecurringAppendixOccurrencePageRequest request)
        {
            var task = _httpSender.PostAsync<Response<RecurringAppendixOccurrencePagedResult>>(request, "accounting", "recurringAppendix", "getRecurringAppendixOccurrencePage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<RecurringAppendixOccurrencePagedResult> GetRecurringAppendixOccurrencePage(GetRecurringAppendixOccurrencePageRequest request)
        {
            try { return _httpSender.Post<Response<RecurringAppendixOccurrencePagedResult>>(request, "accounting", "recurringAppendix", "getRecurringAppendixOccurrencePage"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// Fetches one template wrapped in GetResult. The template page read and the audit-log page
        /// read below return different result types for the same kind of subject.
        /// </summary>
        public Task<Response<GetResult<RecurringAppendixTemplate>>> GetRecurringAppendixTemplateAsync(GetRecurringAppendixTemplateRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<RecurringAppendixTemplate>>>(request, "accounting", "recurringAppendix", "getRecurringAppendixTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<RecurringAppendixTemplate>> GetRecurringAppendixTemplate(GetRecurringAppendixTemplateRequest request)
        {
            try { return _httpSender.Post<Response<GetResult<RecurringAppendixTemplate>>>(request, "accounting", "recurringAppendix", "getRecurringAppendixTemplate"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// Audit-log paging returns GetAuditLogPageResult, a type whose name is not tied to
        /// recurring appendices.
        /// </summary>
        public Task<Response<GetAuditLogPageResult>> GetRecurringAppendixTemplateAuditLogsPageAsync(GetRecurringAppendixTemplateAuditLogsPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetAuditLogPageResult>>(request, "accounting", "recurringAppendix", "getRecurringAppendixTemplateAuditLogsPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetAuditLogPageResult> GetRecurringAppendixTemplateAuditLogsPage(GetRecurringAppendixTemplateAuditLogsPageRequest request)
        {
            try { return _httpSender.Post<Response<GetAuditLogPageResult>>(request, "accounting", "recurringAppendix", "getRecurringAppendixTemplateAuditLogsPage"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// The result, RecurringAppendixTemplateFromAppendixResult, is wrapped in GetResult like
        /// the other single-item reads.
        /// </summary>
        public Task<Response<GetResult<RecurringAppendixTemplateFromAppendixResult>>> GetRecurringAppendixTemplateFromAppendixAsync(GetRecurringAppendixTemplateFromAppendixRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<RecurringAppendixTemplateFromAppendixResult>>>(request, "accounting", "recurringAppendix", "getRecurringAppendixTemplateFromAppendix");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<RecurringAppendixTemplateFromAppendixResult>> GetRecurringAppendixTemplateFromAppendix(GetRecurringAppendixTemplateFromAppendixRequest request)
        {
            try { return _httpSender.Post<Response<GetResult<RecurringAppendixTemplateFromAppendixResult>>>(request, "accounting", "recurringAppendix", "getRecurringAppendixTemplateFromAppendix"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// Template paging mirrors occurrence paging, with RecurringAppendixTemplatePagedResult as
        /// its payload.
        /// </summary>
        public Task<Response<RecurringAppendixTemplatePagedResult>> GetRecurringAppendixTemplatePageAsync(GetRecurringAppendixTemplatePageRequest request)
        {
            var task = _httpSender.PostAsync<Response<RecurringAppendixTemplatePagedResult>>(request, "accounting", "recurringAppendix", "getRecurringAppendixTemplatePage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<RecurringAppendixTemplatePagedResult> GetRecurringAppendixTemplatePage(GetRecurringAppendixTemplatePageRequest request)
        {
            try { return _httpSender.Post<Response<RecurringAppendixTemplatePagedResult>>(request, "accounting", "recurringAppendix", "getRecurringAppendixTemplatePage"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// Runs the due appendices through one command under the operation name
        /// runDueRecurringAppendices, separate from the single-run operation that follows.
        /// </summary>
        public Task<Response<RunDueRecurringAppendicesResult>> RunDueRecurringAppendicesAsync(RunDueRecurringAppendicesCommand command)
        {
            var task = _httpSender.PostAsync<Response<RunDueRecurringAppendicesResult>>(command, "accounting", "recurringAppendix", "runDueRecurringAppendices");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<RunDueRecurringAppendicesResult> RunDueRecurringAppendices(RunDueRecurringAppendicesCommand command)
        {
            try { return _httpSender.Post<Response<RunDueRecurringAppendicesResult>>(command, "accounting", "recurringAppendix", "runDueRecurringAppendices"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// The single-run command has its own RunRecurringAppendixResult, distinct from the batch
        /// result above.
        /// </summary>
        public Task<Response<RunRecurringAppendixResult>> RunRecurringAppendixAsync(RunRecurringAppendixCommand command)
        {
            var task = _httpSender.PostAsync<Response<RunRecurringAppendixResult>>(command, "accounting", "recurringAppendix", "runRecurringAppendix");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<RunRecurringAppendixResult> RunRecurringAppendix(RunRecurringAppendixCommand command)
        {
            try { return _httpSender.Post<Response<RunRecurringAppendixResult>>(command, "accounting", "recurringAppendix", "runRecurringAppendix"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// Skipping an occurrence is a command with its own SkipRecurringAppendixOccurrenceResult
        /// payload.
        /// </summary>
        public Task<Response<SkipRecurringAppendixOccurrenceResult>> SkipRecurringAppendixOccurrenceAsync(SkipRecurringAppendixOccurrenceCommand command)
        {
            var task = _httpSender.PostAsync<Response<SkipRecurringAppendixOccurrenceResult>>(command, "accounting", "recurringAppendix", "skipRecurringAppendixOccurrence");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<SkipRecurringAppendixOccurrenceResult> SkipRecurringAppendixOccurrence(SkipRecurringAppendixOccurrenceCommand command)
        {
            try { return _httpSender.Post<Response<SkipRecurringAppendixOccurrenceResult>>(command, "accounting", "recurringAppendix", "skipRecurringAppendixOccurrence"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// Update is the only operation in this client whose Response carries Unit instead of a
        /// typed result.
        /// </summary>
        public Task<Response<Unit>> UpdateRecurringAppendixTemplateAsync(UpdateRecurringAppendixTemplateCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "recurringAppendix", "updateRecurringAppendixTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// As in every blocking method here, a failed post is logged and then rethrown. The caller
        /// therefore never gets a Response back on failure and must handle the exception itself.
        /// </summary>
        public Response<Unit> UpdateRecurringAppendixTemplate(UpdateRecurringAppendixTemplateCommand command)
        {
            try { return _httpSender.Post<Response<Unit>>(command, "accounting", "recurringAppendix", "updateRecurringAppendixTemplate"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
    }
}
