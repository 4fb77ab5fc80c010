/*
 * Extends the synchronous draft-entry client with Task-returning twins, so an implementation must
 * supply both the blocking and the awaitable form of each call. Each Async member takes the same
 * request or command type as its synchronous namesake. It wraps the same result type in
 * Task<Response<...>>, so callers can switch styles without changing the data they send or read.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Because this interface inherits IDraftEntryApiServiceClient, a value typed as the async
    /// client can also be passed wherever the synchronous client is expected.
    /// </summary>
    public interface IDraftEntryApiServiceAsyncClient : IDraftEntryApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateDraftEntriesResult>> CreateDraftEntriesAsync(CreateDraftEntriesCommand command);
        [MustUseReturnValue]
        Task<Response<int>> CreateDraftEntryAsync(CreateDraftEntryCommand command);
        [MustUseReturnValue]
        Task<Response<AppendixEntryCountResult>> GetAppendixEntryCountAsync(GetAppendixEntryCountRequest request);
        /// <summary>
        /// Returns a concrete List that the caller can modify, while
        /// GetDraftPlannedSettlementsForActorAsync returns an IReadOnlyList.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<List<DraftEntry>>> GetDraftEntriesAsync(GetDraftEntriesRequest request);
        [MustUseReturnValue]
        Task<Response<GetDraftEntriesPageResult>> GetDraftEntriesPageAsync(GetDraftEntriesPageRequest request);
        [MustUseReturnValue]
        Task<Response<GetResult<DraftEntry>>> GetDraftEntryAsync(GetDraftEntryRequest request);
        [MustUseReturnValue]
        Task<Response<GetAuditLogPageResult>> GetDraftEntryAuditLogsPageAsync(GetDraftEntryAuditLogsPageRequest request);
        [MustUseReturnValue]
        Task<Response<IReadOnlyList<DraftPlannedSettlement>>> GetDraftPlannedSettlementsForActorAsync(GetDraftPlannedSettlementsForActorRequest request);
        [MustUseReturnValue]
        Task<Response<Unit>> NotifyProductInstancesStockedAsync(NotifyProductInstancesStockedCommand command);
        [MustUseReturnValue]
        Task<Response<RemoveDraftEntriesFromDraftResult>> RemoveDraftEntriesFromDraftAsync(RemoveDraftEntriesFromDraftCommand command);
        [MustUseReturnValue]
        Task<Response<EntryOperationResult>> RemoveDraftEntryAsync(RemoveDraftEntryCommand command);
        [MustUseReturnValue]
        Task<Response<ReverseAppendixEntriesResult>> ReverseAppendixEntriesAsync(ReverseAppendixEntriesCommand command);
        /// <summary>
        /// Sets the due date through a single-entry command, while UpdateDraftEntriesDueDateAsync
        /// takes its own command type for the plural case, and both yield Unit.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> SetDraftEntryDueDateAsync(SetDraftEntryDueDateCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> UnlockDraftEntryEditingAsync(UnlockDraftEntryEditingCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateDraftEntriesDueDateAsync(UpdateDraftEntriesDueDateCommand command);
        [MustUseReturnValue]
        Task<Response<EntryOperationResult>> UpdateDraftEntryAsync(UpdateDraftEntryCommand command);
    }
}
