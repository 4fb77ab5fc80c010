/*
 * Gives the accounting service's draft-entry actions a typed client. Each method posts its request
 * or command through the shared IHttpSender, with the path segments "accounting" and "draftEntry"
 * plus an action name, and returns the deserialised Response. Every action has an asynchronous
 * form that returns the sender's task as is, and a blocking form that wraps Post in a try/catch,
 * logs the exception text at warning level and rethrows. Reads, creations, removals, due-date
 * changes, reversals and notifications all follow this one pattern, and no method keeps state
 * between calls, so they can be called in any order.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Audit;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;

    
    /// <summary>
    /// Implements both client interfaces on one object, so a caller holding either interface gets
    /// the same HTTP behaviour and the same logger.
    /// </summary>
    internal class DraftEntryApiServiceClient : WebClient<IDraftEntryApiServiceAsyncClient>, IDraftEntryApiServiceAsyncClient, IDraftEntryApiServiceClient
    {
        /// <summary>
        /// Configuration, logger and sender go to the base unchanged, and the _log and _httpSender
        /// used in every method come from there.
        /// </summary>
        public DraftEntryApiServiceClient(WebClientConfiguration config, ILog<DraftEntryApiServiceClient> log, IHttpSender httpSender) :
            base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service resolves to this object, so calls made through it run the async methods below
        /// with the same sender.
        /// </summary>
        public override IDraftEntryApiServiceAsyncClient Service => this;

        /// <summary>
        /// This is batch creation: it posts one CreateDraftEntriesCommand to createDraftEntries and
        /// gets back a CreateDraftEntriesResult, while CreateDraftEntry below posts its own command
        /// to a different action.
        /// </summary>
        public Task<Response<CreateDraftEntriesResult>> CreateDraftEntriesAsync(CreateDraftEntriesCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateDraftEntriesResult>>(command, "accounting", "draftEntry", "createDraftEntries");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// If Post throws, the catch logs ex.ToString() at warning level and the bare throw
        /// rethrows the original exception with its stack trace intact. The caller still has to
        /// handle it, as with every blocking method here.
        /// </summary>
        public Response<CreateDraftEntriesResult> CreateDraftEntries(CreateDraftEntriesCommand command)
        {
            try {
                return _httpSender.Post<Response<CreateDraftEntriesResult>>(command, "accounting", "draftEntry", "createDraftEntries");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// The response payload is a bare int rather than a result object, so the server's answer
        /// is carried only as that number inside Response.
        /// </summary>
        public Task<Response<int>> CreateDraftEntryAsync(CreateDraftEntryCommand command)
        {
            var task = _httpSender.PostAsync<Response<int>>(command, "accounting", "draftEntry", "createDraftEntry");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<int> CreateDraftEntry(CreateDraftEntryCommand command)
        {
            try {
                return _httpSender.Post<Response<int>>(command, "accounting", "draftEntry", "createDraftEntry");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// Counts the appendix entries matching the request and returns the count wrapped in
        /// AppendixEntryCountResult.
        /// </summary>
        public Task<Response<AppendixEntryCountResult>> GetAppendixEntryCountAsync(GetAppendixEntryCountRequest request)
        {
            var task = _httpSender.PostAsync<Response<AppendixEntryCountResult>>(request, "accounting", "draftEntry", "getAppendixEntryCount");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<AppendixEntryCountResult> GetAppendixEntryCount(GetAppendixEntryCountRequest request)
        {
            try {
                return _httpSender.Post<Response<AppendixEntryCountResult>>(request, "accounting", "draftEntry", "getAppendixEntryCount");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// Returns the whole matching list as a List&lt;DraftEntry&gt; in one response.
        /// GetDraftEntriesPage, by contrast, posts to a separate action and returns a
        /// GetDraftEntriesPageResult.
        /// </summary>
        public Task<Response<List<DraftEntry>>> GetDraftEntriesAsync(GetDraftEntriesRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<DraftEntry>>>(request, "accounting", "draftEntry", "getDraftEntries");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<List<DraftEntry>> GetDraftEntries(GetDraftEntriesRequest request)
        {
            try {
                return _httpSender.Post<Response<List<DraftEntry>>>(request, "accounting", "draftEntry", "getDraftEntries");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        public Task<Response<GetDraftEntriesPageResult>> GetDraftEntriesPageAsync(GetDraftEntriesPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetDraftEntriesPageResult>>(request, "accounting", "draftEntry", "getDraftEntriesPage");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<GetDraftEntriesPageResult> GetDraftEntriesPage(GetDraftEntriesPageRequest request)
        {
            try {
                return _httpSender.Post<Response<GetDraftEntriesPageResult>>(request, "accounting", "draftEntry", "getDraftEntriesPage");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// A single draft entry arrives inside GetResult&lt;DraftEntry&gt;, the same wrapper the
        /// booking-operation exports use for their results.
        /// </summary>
        public Task<Response<GetResult<DraftEntry>>> GetDraftEntryAsync(GetDraftEntryRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<DraftEntry>>>(request, "accounting", "draftEntry", "getDraftEntry");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<GetResult<DraftEntry>> GetDraftEntry(GetDraftEntryRequest request)
        {
            try {
                return _httpSender.Post<Response<GetResult<DraftEntry>>>(request, "accounting", "draftEntry", "getDraftEntry");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// Audit history is read page by page and comes back as the shared GetAuditLogPageResult
        /// type rather than a draft-entry specific one.
        /// </summary>
        public Task<Response<GetAuditLogPageResult>> GetDraftEntryAuditLogsPageAsync(GetDraftEntryAuditLogsPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetAuditLogPageResult>>(request, "accounting", "draftEntry", "getDraftEntryAuditLogsPage");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<GetAuditLogPageResult> GetDraftEntryAuditLogsPage(GetDraftEntryAuditLogsPageRequest request)
        {
            try {
                return _httpSender.Post<Response<GetAuditLogPageResult>>(request, "accounting", "draftEntry", "getDraftEntryAuditLogsPage");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// The planned settlements are typed as IReadOnlyList, which exposes no methods to add or
        /// remove items, unlike the List returned by GetDraftEntries.
        /// </summary>
        public Task<Response<IReadOnlyList<DraftPlannedSettlement>>> GetDraftPlannedSettlementsForActorAsync(GetDraftPlannedSettlementsForActorRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<DraftPlannedSettlement>>>(request, "accounting", "draftEntry", "getDraftPlannedSettlementsForActor");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<IReadOnlyList<DraftPlannedSettlement>> GetDraftPlannedSettlementsForActor(GetDraftPlannedSettlementsForActorRequest request)
        {
            try {
                return _httpSender.Post<Response<IReadOnlyList<DraftPlannedSettlement>>>(request, "accounting", "draftEntry", "getDraftPlannedSettlementsForActor");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// Commands with no payload to return use Response&lt;Unit&gt;. Here, and in the due-date
        /// and unlock actions, the caller learns only what the Response wrapper itself carries.
        /// </summary>
        public Task<Response<Unit>> NotifyProductInstancesStockedAsync(NotifyProductInstancesStockedCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "draftEntry", "notifyProductInstancesStocked");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<Unit> NotifyProductInstancesStocked(NotifyProductInstancesStockedCommand command)
        {
            try {
                return _httpSender.Post<Response<Unit>>(command, "accounting", "draftEntry", "notifyProductInstancesStocked");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// Removes a set of entries from a draft and reports through
        /// RemoveDraftEntriesFromDraftResult, whereas RemoveDraftEntry below uses its own command
        /// and answers with EntryOperationResult.
        /// </summary>
        public Task<Response<RemoveDraftEntriesFromDraftResult>> RemoveDraftEntriesFromDraftAsync(RemoveDraftEntriesFromDraftCommand command)
        {
            var task = _httpSender.PostAsync<Response<RemoveDraftEntriesFromDraftResult>>(command, "accounting", "draftEntry", "removeDraftEntriesFromDraft");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<RemoveDraftEntriesFromDraftResult> RemoveDraftEntriesFromDraft(RemoveDraftEntriesFromDraftCommand command)
        {
            try {
                return _httpSender.Post<Response<RemoveDraftEntriesFromDraftResult>>(command, "accounting", "draftEntry", "removeDraftEntriesFromDraft");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// RemoveDraftEntry and UpdateDraftEntry both return EntryOperationResult, so code that
        /// inspects one outcome can handle the other the same way.
        /// </summary>
        public Task<Response<EntryOperationResult>> RemoveDraftEntryAsync(RemoveDraftEntryCommand command)
        {
            var task = _httpSender.PostAsync<Response<EntryOperationResult>>(command, "accounting", "draftEntry", "removeDraftEntry");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<EntryOperationResult> RemoveDraftEntry(RemoveDraftEntryCommand command)
        {
            try {
                return _httpSender.Post<Response<EntryOperationResult>>(command, "accounting", "draftEntry", "removeDraftEntry");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// Reversing appendix entries is its own action with a dedicated result type; the command
        /// is posted exactly like the others, with no local checks.
        /// </summary>
        public Task<Response<ReverseAppendixEntriesResult>> ReverseAppendixEntriesAsync(ReverseAppendixEntriesCommand command)
        {
            var task = _httpSender.PostAsync<Response<ReverseAppendixEntriesResult>>(command, "accounting", "draftEntry", "reverseAppendixEntries");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<ReverseAppendixEntriesResult> ReverseAppendixEntries(ReverseAppendixEntriesCommand command)
        {
            try {
                return _httpSender.Post<Response<ReverseAppendixEntriesResult>>(command, "accounting", "draftEntry", "reverseAppendixEntries");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// Posts to setDraftEntryDueDate, while UpdateDraftEntriesDueDate further down posts to a
        /// different action, updateDraftEntriesDueDate, with its own command type.
        /// </summary>
        public Task<Response<Unit>> SetDraftEntryDueDateAsync(SetDraftEntryDueDateCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "draftEntry", "setDraftEntryDueDate");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<Unit> SetDraftEntryDueDate(SetDraftEntryDueDateCommand command)
        {
            try {
                return _httpSender.Post<Response<Unit>>(command, "accounting", "draftEntry", "setDraftEntryDueDate");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// The command is sent as is, with no local state or checks, and the client itself keeps no
        /// record of whether editing is unlocked.
        /// </summary>
        public Task<Response<Unit>> UnlockDraftEntryEditingAsync(UnlockDraftEntryEditingCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "draftEntry", "unlockDraftEntryEditing");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<Unit> UnlockDraftEntryEditing(UnlockDraftEntryEditingCommand command)
        {
            try {
                return _httpSender.Post<Response<Unit>>(command, "accounting", "draftEntry", "unlockDraftEntryEditing");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        public Task<Response<Unit>> UpdateDraftEntriesDueDateAsync(UpdateDraftEntriesDueDateCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "draftEntry", "updateDraftEntriesDueDate");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<Unit> UpdateDraftEntriesDueDate(UpdateDraftEntriesDueDateCommand command)
        {
            try {
                return _httpSender.Post<Response<Unit>>(command, "accounting", "draftEntry", "updateDraftEntriesDueDate");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// The async update returns the sender's task without awaiting it, so any fault is seen
        /// only by the awaiting caller and is not logged here, unlike in the blocking
        /// UpdateDraftEntry below.
        /// </summary>
        public Task<Response<EntryOperationResult>> UpdateDraftEntryAsync(UpdateDraftEntryCommand command)
        {
            var task = _httpSender.PostAsync<Response<EntryOperationResult>>(command, "accounting", "draftEntry", "updateDraftEntry");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// This last blocking wrapper logs and rethrows like all the others, so any change to error
        /// handling has to be made in every method of both classes.
        /// </summary>
        public Response<EntryOperationResult> UpdateDraftEntry(UpdateDraftEntryCommand command)
        {
            try {
                return _httpSender.Post<Response<EntryOperationResult>>(command, "accounting", "draftEntry", "updateDraftEntry");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    }
}
