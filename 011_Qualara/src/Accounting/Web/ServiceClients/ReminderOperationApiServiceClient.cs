/*
 * Wraps the remote reminder operations as pairs of awaitable and blocking methods: reads that page
 * through debtor data or count pending reminders, and commands that settle due entries or perform
 * a reminder. Both forms post the request or command through the inherited sender with
 * "accounting", "reminderOperation" and the operation name. The blocking form writes the exception
 * text as a warning and rethrows it with its stack intact. The awaitable form returns the sender's
 * task as it is, with no logging.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
    internal class ReminderOperationApiServiceClient : WebClient<IReminderOperationApiServiceAsyncClient>, IReminderOperationApiServiceAsyncClient, IReminderOperationApiServiceClient
    {
        public ReminderOperationApiServiceClient(WebClientConfiguration config, ILog<ReminderOperationApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }
        
        /// <summary>
        /// Returning the instance itself lets the base class expose these same methods as its async
        /// service, so one object backs both client interfaces.
        /// </summary>
        public override IReminderOperationApiServiceAsyncClient Service => this;
        
        /// <summary>
        /// Debtor reminder operations and due debtor entries each come back as pages with their own
        /// result types, GetDebtorReminderOperationsPageResult and GetDueDebtorEntriesPageResult.
        /// </summary>
        public Task<Response<GetDebtorReminderOperationsPageResult>> GetDebtorReminderOperationsPageAsync(GetDebtorReminderOperationsPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetDebtorReminderOperationsPageResult>>(request, "accounting", "reminderOperation", "getDebtorReminderOperationsPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetDebtorReminderOperationsPageResult> GetDebtorReminderOperationsPage(GetDebtorReminderOperationsPageRequest request)
        {
            try { return _httpSender.Post<Response<GetDebtorReminderOperationsPageResult>>(request, "accounting", "reminderOperation", "getDebtorReminderOperationsPage"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        public Task<Response<GetDueDebtorEntriesPageResult>> GetDueDebtorEntriesPageAsync(GetDueDebtorEntriesPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetDueDebtorEntriesPageResult>>(request, "accounting", "reminderOperation", "getDueDebtorEntriesPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetDueDebtorEntriesPageResult> GetDueDebtorEntriesPage(GetDueDebtorEntriesPageRequest request)
        {
            try { return _httpSender.Post<Response<GetDueDebtorEntriesPageResult>>(request, "accounting", "reminderOperation", "getDueDebtorEntriesPage"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// The count arrives as a plain int inside Response, the only scalar payload among these
        /// operations.
        /// </summary>
        public Task<Response<int>> GetPendingRemindersCountAsync(GetPendingRemindersCountRequest request)
        {
            var task = _httpSender.PostAsync<Response<int>>(request, "accounting", "reminderOperation", "getPendingRemindersCount");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// If the post fails, the warning is logged and the exception is rethrown. A caller
        /// therefore never receives a default count of zero from this method in place of an error.
        /// </summary>
        public Response<int> GetPendingRemindersCount(GetPendingRemindersCountRequest request)
        {
            try { return _httpSender.Post<Response<int>>(request, "accounting", "reminderOperation", "getPendingRemindersCount"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// Settling due entries is a command that returns
        /// PerformDueEntriesAutomaticSettlementResult. Its blocking form below logs and rethrows
        /// like the rest.
        /// </summary>
        public Task<Response<PerformDueEntriesAutomaticSettlementResult>> PerformDueEntriesAutomaticSettlementAsync(PerformDueEntriesAutomaticSettlementCommand command)
        {
            var task = _httpSender.PostAsync<Response<PerformDueEntriesAutomaticSettlementResult>>(command, "accounting", "reminderOperation", "performDueEntriesAutomaticSettlement");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<PerformDueEntriesAutomaticSettlementResult> PerformDueEntriesAutomaticSettlement(PerformDueEntriesAutomaticSettlementCommand command)
        {
            try { return _httpSender.Post<Response<PerformDueEntriesAutomaticSettlementResult>>(command, "accounting", "reminderOperation", "performDueEntriesAutomaticSettlement"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        /// <summary>
        /// Uses the same controller string, reminderOperation, as the reads above, so only the last
        /// string tells these operations apart.
        /// </summary>
        public Task<Response<PerformReminderResult>> PerformReminderAsync(PerformReminderCommand command)
        {
            var task = _httpSender.PostAsync<Response<PerformReminderResult>>(command, "accounting", "reminderOperation", "performReminder");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<PerformReminderResult> PerformReminder(PerformReminderCommand command)
        {
            try { return _httpSender.Post<Response<PerformReminderResult>>(command, "accounting", "reminderOperation", "performReminder"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
    }
}
