/*
 * Synchronous contract for draft entries: creating one or many, paging and reading them, fetching
 * audit pages and planned settlements, changing due dates, unlocking editing, removing entries and
 * reversing appendix entries. Each member returns a Response wrapper and is marked
 * MustUseReturnValue. The async client inherits this interface and mirrors every member, so a
 * member added here has no awaitable form until one is added there.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IDraftEntryApiServiceClient
    {
        /// <summary>
        /// CreateDraftEntries returns a dedicated result type while CreateDraftEntry returns a bare
        /// int, so the batch and single paths are read differently.
        /// </summary>
        [MustUseReturnValue]
        Response<CreateDraftEntriesResult> CreateDraftEntries(CreateDraftEntriesCommand command);
        [MustUseReturnValue]
        Response<int> CreateDraftEntry(CreateDraftEntryCommand command);
        [MustUseReturnValue]
        Response<AppendixEntryCountResult> GetAppendixEntryCount(GetAppendixEntryCountRequest request);
        [MustUseReturnValue]
        Response<List<DraftEntry>> GetDraftEntries(GetDraftEntriesRequest request);
        [MustUseReturnValue]
        Response<GetDraftEntriesPageResult> GetDraftEntriesPage(GetDraftEntriesPageRequest request);
        [MustUseReturnValue]
        Response<GetResult<DraftEntry>> GetDraftEntry(GetDraftEntryRequest request);
        [MustUseReturnValue]
        Response<GetAuditLogPageResult> GetDraftEntryAuditLogsPage(GetDraftEntryAuditLogsPageRequest request);
        [MustUseReturnValue]
        Response<IReadOnlyList<DraftPlannedSettlement>> GetDraftPlannedSettlementsForActor(GetDraftPlannedSettlementsForActorRequest request);
        [MustUseReturnValue]
        Response<Unit> NotifyProductInstancesStocked(NotifyProductInstancesStockedCommand command);
        [MustUseReturnValue]
        Response<RemoveDraftEntriesFromDraftResult> RemoveDraftEntriesFromDraft(RemoveDraftEntriesFromDraftCommand command);
        /// <summary>
        /// RemoveDraftEntry and UpdateDraftEntry share EntryOperationResult, so one handler can
        /// process the outcome of either.
        /// </summary>
        [MustUseReturnValue]
        Response<EntryOperationResult> RemoveDraftEntry(RemoveDraftEntryCommand command);
        [MustUseReturnValue]
        Response<ReverseAppendixEntriesResult> ReverseAppendixEntries(ReverseAppendixEntriesCommand command);
        [MustUseReturnValue]
        Response<Unit> SetDraftEntryDueDate(SetDraftEntryDueDateCommand command);
        [MustUseReturnValue]
        Response<Unit> UnlockDraftEntryEditing(UnlockDraftEntryEditingCommand command);
        [MustUseReturnValue]
        Response<Unit> UpdateDraftEntriesDueDate(UpdateDraftEntriesDueDateCommand command);
        [MustUseReturnValue]
        Response<EntryOperationResult> UpdateDraftEntry(UpdateDraftEntryCommand command);
    }
}
