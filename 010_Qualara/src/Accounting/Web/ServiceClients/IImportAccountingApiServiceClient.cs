/*
 * Declares the client contract for import accounting drafts: parsing an import file, creating,
 * filling, reading, updating, clearing and deleting a draft, matching and unmatching its entries,
 * and marking or processing them. Reads take Request objects and changes take Command objects, and
 * every method wraps its payload in a Response. Most changing calls return Response<Unit>, so a
 * caller sees their effect only by calling one of the getters afterwards.
 * IImportAccountingApiServiceAsyncClient extends the blocking interface with an awaitable twin of
 * each method, so an implementation of it must supply both sets.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IImportAccountingApiServiceClient
    {
        /// <summary>
        /// Results are keyed by int, one KeyedResult per key carrying
        /// ImportAccountingDraftEntriesProcessedDuplicateInfo. This is the only method here that
        /// returns IReadOnlyList; the other list reads return an IList.
        /// </summary>
        [MustUseReturnValue]
        Response<IReadOnlyList<KeyedResult<int, ImportAccountingDraftEntriesProcessedDuplicateInfo>>>
            CheckImportAccountingDraftEntriesProcessedDuplicated(CheckImportAccountingDraftEntriesProcessedDuplicatedRequest request);

        /// <summary>
        /// Clearing works at three scopes: the whole draft, one entry match, or a set of entry
        /// matches. Each returns only Unit, so confirming what was cleared means re-reading, for
        /// example with GetImportAccountingDraftMatches.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> ClearImportAccountingDraft(ClearImportAccountingDraftCommand command);

        [MustUseReturnValue]
        Response<Unit> ClearImportAccountingDraftEntryMatch(ClearImportAccountingDraftEntryMatchCommand command);

        [MustUseReturnValue]
        Response<Unit> ClearImportAccountingDraftEntryMatches(ClearImportAccountingDraftEntryMatchesCommand command);

        /// <summary>
        /// Draft creation returns a CreateResult. Of the two matching commands, only
        /// CreateImportAccountingDraftEntriesMatch hands data back;
        /// MatchImportAccountingDraftEntries returns Unit.
        /// </summary>
        [MustUseReturnValue]
        Response<CreateResult> CreateImportAccountingDraft(CreateImportAccountingDraftCommand command);

        [MustUseReturnValue]
        Response<CreateImportAccountingDraftEntriesMatchResult> CreateImportAccountingDraftEntriesMatch(CreateImportAccountingDraftEntriesMatchCommand command);

        /// <summary>
        /// Deleting a whole draft and deleting a single entry are separate commands, and neither
        /// reports what was removed.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> DeleteImportAccountingDraft(DeleteImportAccountingDraftCommand command);

        [MustUseReturnValue]
        Response<Unit> DeleteImportAccountingDraftEntry(DeleteImportAccountingDraftEntryCommand command);

        /// <summary>
        /// The full list of draft infos comes as a bare IList, whereas the single-draft
        /// GetImportAccountingDraftInfo below wraps its one item in GetResult.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<ImportAccountingDraftInfo>> GetAllImportAccountingDraftInfos(GetAllImportAccountingDraftInfosRequest request);

        /// <summary>
        /// The single-item reads from here to the pending-accounts call share the
        /// GetResult&lt;T&gt; shape, each returning one facet of a draft: the draft itself, account
        /// and unit settings, date range, info, not-matched amount or pending accounts.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<ImportAccountingDraft>> GetImportAccountingDraft(GetImportAccountingDraftRequest request);

        [MustUseReturnValue]
        Response<GetResult<ImportAccountingDraftAccountOuSettings>> GetImportAccountingDraftAccountOuSettings(GetImportAccountingDraftAccountOuSettingsRequest request);

        [MustUseReturnValue]
        Response<GetResult<ImportAccountingDraftDatesRange>> GetImportAccountingDraftDatesRange(GetImportAccountingDraftDatesRangeRequest request);

        /// <summary>
        /// Entries are read a page at a time through a dedicated page result type, not through
        /// GetResult.
        /// </summary>
        [MustUseReturnValue]
        Response<GetImportAccountingDraftEntriesPageResult> GetImportAccountingDraftEntriesPage(GetImportAccountingDraftEntriesPageRequest request);

        [MustUseReturnValue]
        Response<GetResult<ImportAccountingDraftInfo>> GetImportAccountingDraftInfo(GetImportAccountingDraftInfoRequest request);

        /// <summary>
        /// Matches come back as an IList of KeyedResult&lt;int,
        /// ImportAccountingDraftEntriesMatch&gt;, one keyed entry per match.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<KeyedResult<int, ImportAccountingDraftEntriesMatch>>> GetImportAccountingDraftMatches(GetImportAccountingDraftMatchesRequest request);

        [MustUseReturnValue]
        Response<GetResult<ImportAccountingDraftNotMatchedAmount>> GetImportAccountingDraftNotMatchedAmount(GetImportAccountingDraftNotMatchedAmountRequest request);

        [MustUseReturnValue]
        Response<GetResult<ImportAccountingDraftPendingAccounts>> GetImportAccountingDraftPendingAccounts(GetImportAccountingDraftPendingAccountsRequest request);

        /// <summary>
        /// The candidate position and the candidates page return their models directly in the
        /// Response, without a GetResult layer. They are separate calls, so a caller that needs
        /// both issues two requests.
        /// </summary>
        [MustUseReturnValue]
        Response<ImportAccountingMatchCandidatePosition> GetImportAccountingMatchCandidatePosition(GetImportAccountingMatchCandidatePositionRequest request);

        [MustUseReturnValue]
        Response<ImportAccountingMatchCandidatesPage> GetImportAccountingMatchCandidatesPage(GetImportAccountingMatchCandidatesPageRequest request);

        /// <summary>
        /// ImportAccountingToDraft returns only Unit, so the draft's new content must be read back
        /// through the getters above.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> ImportAccountingToDraft(ImportAccountingToDraftCommand command);

        /// <summary>
        /// Marking entries processed works at two scopes: every matched entry in one command, or a
        /// single entry. Neither call returns which entries changed.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> MarkAllMatchedImportAccountingDraftEntriesProcessed(MarkAllMatchedImportAccountingDraftEntriesProcessedCommand command);

        [MustUseReturnValue]
        Response<Unit> MarkImportAccountingDraftEntryProcessed(MarkImportAccountingDraftEntryProcessedCommand command);

        [MustUseReturnValue]
        Response<Unit> MatchImportAccountingDraftEntries(MatchImportAccountingDraftEntriesCommand command);

        /// <summary>
        /// Parsing a file and processing draft entries each return a dedicated result object,
        /// unlike the Unit-returning mark and match calls around them.
        /// </summary>
        [MustUseReturnValue]
        Response<ParseImportAccountingFileResult> ParseImportAccountingFile(ParseImportAccountingFileCommand command);

        [MustUseReturnValue]
        Response<ProcessImportAccountingDraftEntriesResult> ProcessImportAccountingDraftEntries(ProcessImportAccountingDraftEntriesCommand command);

        /// <summary>
        /// Setting an entry's organizational unit and updating the draft both return only Unit,
        /// with no echo of the stored values.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> SetImportAccountingDraftEntryOrganizationalUnit(SetImportAccountingDraftEntryOrganizationalUnitCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateImportAccountingDraft(UpdateImportAccountingDraftCommand command);
    }

    /// <summary>
    /// Each member repeats a blocking member's name with an Async suffix, the same argument and a
    /// Task-wrapped return. Because the interface inherits IImportAccountingApiServiceClient, code
    /// holding this type can call either form.
    /// </summary>
    public interface IImportAccountingApiServiceAsyncClient : IImportAccountingApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<IReadOnlyList<KeyedResult<int, ImportAccountingDraftEntriesProcessedDuplicateInfo>>>>
            CheckImportAccountingDraftEntriesProcessedDuplicatedAsync(CheckImportAccountingDraftEntriesProcessedDuplicatedRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> ClearImportAccountingDraftAsync(ClearImportAccountingDraftCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> ClearImportAccountingDraftEntryMatchAsync(ClearImportAccountingDraftEntryMatchCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> ClearImportAccountingDraftEntryMatchesAsync(ClearImportAccountingDraftEntryMatchesCommand command);

        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateImportAccountingDraftAsync(CreateImportAccountingDraftCommand command);

        [MustUseReturnValue]
        Task<Response<CreateImportAccountingDraftEntriesMatchResult>> CreateImportAccountingDraftEntriesMatchAsync(CreateImportAccountingDraftEntriesMatchCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> DeleteImportAccountingDraftAsync(DeleteImportAccountingDraftCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> DeleteImportAccountingDraftEntryAsync(DeleteImportAccountingDraftEntryCommand command);

        [MustUseReturnValue]
        Task<Response<IList<ImportAccountingDraftInfo>>> GetAllImportAccountingDraftInfosAsync(GetAllImportAccountingDraftInfosRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ImportAccountingDraft>>> GetImportAccountingDraftAsync(GetImportAccountingDraftRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ImportAccountingDraftAccountOuSettings>>> GetImportAccountingDraftAccountOuSettingsAsync(GetImportAccountingDraftAccountOuSettingsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ImportAccountingDraftDatesRange>>> GetImportAccountingDraftDatesRangeAsync(GetImportAccountingDraftDatesRangeRequest request);

        [MustUseReturnValue]
        Task<Response<GetImportAccountingDraftEntriesPageResult>> GetImportAccountingDraftEntriesPageAsync(GetImportAccountingDraftEntriesPageRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ImportAccountingDraftInfo>>> GetImportAccountingDraftInfoAsync(GetImportAccountingDraftInfoRequest request);

        [MustUseReturnValue]
        Task<Response<IList<KeyedResult<int, ImportAccountingDraftEntriesMatch>>>> GetImportAccountingDraftMatchesAsync(GetImportAccountingDraftMatchesRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ImportAccountingDraftNotMatchedAmount>>> GetImportAccountingDraftNotMatchedAmountAsync(GetImportAccountingDraftNotMatchedAmountRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ImportAccountingDraftPendingAccounts>>> GetImportAccountingDraftPendingAccountsAsync(GetImportAccountingDraftPendingAccountsRequest request);

        [MustUseReturnValue]
        Task<Response<ImportAccountingMatchCandidatePosition>> GetImportAccountingMatchCandidatePositionAsync(GetImportAccountingMatchCandidatePositionRequest request);

        [MustUseReturnValue]
        Task<Response<ImportAccountingMatchCandidatesPage>> GetImportAccountingMatchCandidatesPageAsync(GetImportAccountingMatchCandidatesPageRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> ImportAccountingToDraftAsync(ImportAccountingToDraftCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> MarkAllMatchedImportAccountingDraftEntriesProcessedAsync(MarkAllMatchedImportAccountingDraftEntriesProcessedCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> MarkImportAccountingDraftEntryProcessedAsync(MarkImportAccountingDraftEntryProcessedCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> MatchImportAccountingDraftEntriesAsync(MatchImportAccountingDraftEntriesCommand command);

        [MustUseReturnValue]
        Task<Response<ParseImportAccountingFileResult>> ParseImportAccountingFileAsync(ParseImportAccountingFileCommand command);

        [MustUseReturnValue]
        Task<Response<ProcessImportAccountingDraftEntriesResult>> ProcessImportAccountingDraftEntriesAsync(ProcessImportAccountingDraftEntriesCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> SetImportAccountingDraftEntryOrganizationalUnitAsync(SetImportAccountingDraftEntryOrganizationalUnitCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateImportAccountingDraftAsync(UpdateImportAccountingDraftCommand command);
    }
}
