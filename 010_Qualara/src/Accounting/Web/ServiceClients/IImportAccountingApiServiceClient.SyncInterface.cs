/*
 * Declares a synchronous client contract of 27 operations for import accounting. They cover
 * parsing an import file, loading it into a draft, reading draft info, ranges and pages, finding
 * and recording entry matches, assigning organizational units, and marking or processing entries.
 * Each member takes exactly one request or command object, returns a Response wrapper, and is
 * marked MustUseReturnValue. The interface holds no state and enforces no call order. Any
 * sequencing, such as having a draft before paging its entries, is up to the implementation behind
 * it.
 */
#region USING_DIRECTIVES

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
#endregion

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Read operations take a *Request parameter and write operations a *Command parameter. Callers
    /// can tell from the parameter type whether a call is meant to change data.
    /// </summary>
    public interface IImportAccountingApiServiceClient
    {
        /// <summary>
        /// The result is a read-only list of KeyedResult entries with an int key, one per checked
        /// item. Callers can read it but cannot add to it or remove from it through this type.
        /// </summary>
        [MustUseReturnValue]
        Response<IReadOnlyList<KeyedResult<int, ImportAccountingDraftEntriesProcessedDuplicateInfo>>> CheckImportAccountingDraftEntriesProcessedDuplicated(CheckImportAccountingDraftEntriesProcessedDuplicatedRequest request);

        [MustUseReturnValue]
        Response<Unit> ClearImportAccountingDraft(ClearImportAccountingDraftCommand command);

        [MustUseReturnValue]
        Response<Unit> ClearImportAccountingDraftEntryMatch(ClearImportAccountingDraftEntryMatchCommand command);

        [MustUseReturnValue]
        Response<Unit> ClearImportAccountingDraftEntryMatches(ClearImportAccountingDraftEntryMatchesCommand command);

        /// <summary>
        /// Creation returns a CreateResult rather than a bare int, unlike the payment-option
        /// clients in this folder, which return Response&lt;int&gt; from their create calls.
        /// </summary>
        [MustUseReturnValue]
        Response<CreateResult> CreateImportAccountingDraft(CreateImportAccountingDraftCommand command);

        [MustUseReturnValue]
        Response<CreateImportAccountingDraftEntriesMatchResult> CreateImportAccountingDraftEntriesMatch(CreateImportAccountingDraftEntriesMatchCommand command);

        [MustUseReturnValue]
        Response<Unit> DeleteImportAccountingDraft(DeleteImportAccountingDraftCommand command);

        [MustUseReturnValue]
        Response<Unit> DeleteImportAccountingDraftEntry(DeleteImportAccountingDraftEntryCommand command);

        /// <summary>
        /// The draft infos come back as a plain IList inside the Response, with no GetResult
        /// wrapper. An empty list therefore has to be told apart from a failed call through the
        /// Response itself.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<ImportAccountingDraftInfo>> GetAllImportAccountingDraftInfos(GetAllImportAccountingDraftInfosRequest request);

        /// <summary>
        /// Single-record reads wrap the value in GetResult&lt;T&gt;. A caller checks both the
        /// Response and the GetResult before using the draft.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<ImportAccountingDraft>> GetImportAccountingDraft(GetImportAccountingDraftRequest request);

        [MustUseReturnValue]
        Response<GetResult<ImportAccountingDraftAccountOuSettings>> GetImportAccountingDraftAccountOuSettings(GetImportAccountingDraftAccountOuSettingsRequest request);

        [MustUseReturnValue]
        Response<GetResult<ImportAccountingDraftDatesRange>> GetImportAccountingDraftDatesRange(GetImportAccountingDraftDatesRangeRequest request);

        /// <summary>
        /// Paging uses a dedicated page result type and has no list wrapper. Page position and size
        /// travel in the request object.
        /// </summary>
        [MustUseReturnValue]
        Response<GetImportAccountingDraftEntriesPageResult> GetImportAccountingDraftEntriesPage(GetImportAccountingDraftEntriesPageRequest request);

        [MustUseReturnValue]
        Response<GetResult<ImportAccountingDraftInfo>> GetImportAccountingDraftInfo(GetImportAccountingDraftInfoRequest request);
    
        /// <summary>
        /// Unlike the duplicate check above, matches arrive as a mutable IList of int-keyed
        /// results. Code that switches between the two calls must not assume the same collection
        /// interface.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<KeyedResult<int, ImportAccountingDraftEntriesMatch>>> GetImportAccountingDraftMatches(GetImportAccountingDraftMatchesRequest request);

        [MustUseReturnValue]
        Response<GetResult<ImportAccountingDraftNotMatchedAmount>> GetImportAccountingDraftNotMatchedAmount(GetImportAccountingDraftNotMatchedAmountRequest request);

        [MustUseReturnValue]
        Response<GetResult<ImportAccountingDraftPendingAccounts>> GetImportAccountingDraftPendingAccounts(GetImportAccountingDraftPendingAccountsRequest request);

        [MustUseReturnValue]
        Response<ImportAccountingMatchCandidatePosition> GetImportAccountingMatchCandidatePosition(GetImportAccountingMatchCandidatePositionRequest request);

        [MustUseReturnValue]
        Response<ImportAccountingMatchCandidatesPage> GetImportAccountingMatchCandidatesPage(GetImportAccountingMatchCandidatesPageRequest request);

        /// <summary>
        /// Importing into a draft returns no data of its own. The resulting draft content has to be
        /// read back through the Get* members.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> ImportAccountingToDraft(ImportAccountingToDraftCommand command);

        [MustUseReturnValue]
        Response<Unit> MarkAllMatchedImportAccountingDraftEntriesProcessed(MarkAllMatchedImportAccountingDraftEntriesProcessedCommand command);

        [MustUseReturnValue]
        Response<Unit> MarkImportAccountingDraftEntryProcessed(MarkImportAccountingDraftEntryProcessedCommand command);

        [MustUseReturnValue]
        Response<Unit> MatchImportAccountingDraftEntries(MatchImportAccountingDraftEntriesCommand command);

        /// <summary>
        /// Parsing returns its own result type, separate from the later ImportAccountingToDraft
        /// call, so parsing and loading are two distinct round trips.
        /// </summary>
        [MustUseReturnValue]
        Response<ParseImportAccountingFileResult> ParseImportAccountingFile(ParseImportAccountingFileCommand command);

        /// <summary>
        /// Unlike the Mark* commands, which return Response&lt;Unit&gt;, processing entries yields
        /// a result object the caller must inspect.
        /// </summary>
        [MustUseReturnValue]
        Response<ProcessImportAccountingDraftEntriesResult> ProcessImportAccountingDraftEntries(ProcessImportAccountingDraftEntriesCommand command);

        [MustUseReturnValue]
        Response<Unit> SetImportAccountingDraftEntryOrganizationalUnit(SetImportAccountingDraftEntryOrganizationalUnitCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateImportAccountingDraft(UpdateImportAccountingDraftCommand command);
    }
}
