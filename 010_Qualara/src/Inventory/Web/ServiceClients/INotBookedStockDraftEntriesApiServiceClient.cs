/*
 * Defines the client contract for draft stock entries that are not yet booked, in a blocking form
 * and an asynchronous form. Commands such as delete, confirm, move, add to label draft and change
 * stock date return Response<Unit>, which carries success or failure with no payload. Requests
 * return counts, existence flags or pages. Several queries come in pairs, a count or check plus a
 * page, so a caller can size or skip a listing before fetching it. Every member is marked
 * MustUseReturnValue.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

// ReSharper disable ArrangeTypeMemberModifiers
namespace Qualara.Inventory.Web.ServiceClients
{
    public interface INotBookedStockDraftEntriesApiServiceClient
    {
        [MustUseReturnValue]
        Response<Unit> DeleteNotBookedStockDraftEntries(DeleteNotBookedStockDraftEntriesCommand command);

        /// <summary>
        /// Returns a single result object of counts rather than a plain int, unlike the other count
        /// queries below.
        /// </summary>
        [MustUseReturnValue]
        Response<GetStockDraftEntriesCountsResult> GetStockDraftEntriesCounts(GetStockDraftEntriesCountsRequest request);

        [MustUseReturnValue]
        Response<Unit> MarkStockDraftEntriesCountUnconfirmed(MarkStockDraftEntriesCountUnconfirmedCommand command);

        [MustUseReturnValue]
        Response<Unit> MarkStockDraftEntriesCountConfirmed(MarkStockDraftEntriesCountConfirmedCommand command);

        [MustUseReturnValue]
        Response<Unit> MoveStockDraftEntriesToDraft(MoveStockDraftEntriesToDraftCommand command);

        [MustUseReturnValue]
        Response<GetStockDraftEntriesWithChangedPricePageResult> GetStockDraftEntriesWithChangedPricePage(GetStockDraftEntriesWithChangedPricePageRequest request);

        /// <summary>
        /// Answers only whether any entries with a changed price exist, returning a bool instead of
        /// the page that GetStockDraftEntriesWithChangedPricePage returns.
        /// </summary>
        [MustUseReturnValue]
        Response<bool> CheckStockDraftEntriesWithChangedPriceExist(CheckStockDraftEntriesWithChangedPriceExistRequest request);

        /// <summary>
        /// Pairs with GetStockDraftEntriesWithFutureSettlementsPage: this method gives the total as
        /// a plain int, and that one returns a page of StockDraftEntry.
        /// </summary>
        [MustUseReturnValue]
        Response<int> GetStockDraftEntriesWithFutureSettlementsCount(GetStockDraftEntriesWithFutureSettlementsCountRequest request);

        [MustUseReturnValue]
        Response<IPageResult<StockDraftEntry>> GetStockDraftEntriesWithFutureSettlementsPage(GetStockDraftEntriesWithFutureSettlementsPageRequest request);

        [MustUseReturnValue]
        Response<Unit> AddStockDraftEntriesToLabelDraft(AddStockDraftEntriesToLabelDraftCommand command);

        [MustUseReturnValue]
        Response<Unit> ChangeStockDraftEntriesStockDate(ChangeStockDraftEntriesStockDateCommand command);

        /// <summary>
        /// Count half of the label draft candidate pair; GetLabelDraftEntryCandidatesPage returns
        /// the matching page in its own result type.
        /// </summary>
        [MustUseReturnValue]
        Response<int> GetLabelDraftEntryCandidatesCount(GetLabelDraftEntryCandidatesCountRequest request);

        [MustUseReturnValue]
        Response<GetLabelDraftEntryCandidatesPageResult> GetLabelDraftEntryCandidatesPage(GetLabelDraftEntryCandidatesPageRequest request);
    }

    /// <summary>
    /// Extends the blocking interface, so any implementation of the async client must also provide
    /// every synchronous member. Each method here mirrors one of them with an Async suffix and the
    /// same argument, returning Task&lt;Response&lt;T&gt;&gt; with the same T.
    /// </summary>
    public interface INotBookedStockDraftEntriesApiServiceAsyncClient : INotBookedStockDraftEntriesApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<Unit>> DeleteNotBookedStockDraftEntriesAsync(DeleteNotBookedStockDraftEntriesCommand command);

        [MustUseReturnValue]
        Task<Response<GetStockDraftEntriesCountsResult>> GetStockDraftEntriesCountsAsync(GetStockDraftEntriesCountsRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> MarkStockDraftEntriesCountUnconfirmedAsync(MarkStockDraftEntriesCountUnconfirmedCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> MarkStockDraftEntriesCountConfirmedAsync(MarkStockDraftEntriesCountConfirmedCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> MoveStockDraftEntriesToDraftAsync(MoveStockDraftEntriesToDraftCommand command);

        [MustUseReturnValue]
        Task<Response<GetStockDraftEntriesWithChangedPricePageResult>> GetStockDraftEntriesWithChangedPricePageAsync(GetStockDraftEntriesWithChangedPricePageRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> CheckStockDraftEntriesWithChangedPriceExistAsync(CheckStockDraftEntriesWithChangedPriceExistRequest request);

        [MustUseReturnValue]
        Task<Response<int>> GetStockDraftEntriesWithFutureSettlementsCountAsync(GetStockDraftEntriesWithFutureSettlementsCountRequest request);

        /// <summary>
        /// Like its blocking twin, returns the generic IPageResult&lt;StockDraftEntry&gt; rather
        /// than a dedicated page result type.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IPageResult<StockDraftEntry>>> GetStockDraftEntriesWithFutureSettlementsPageAsync(GetStockDraftEntriesWithFutureSettlementsPageRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> AddStockDraftEntriesToLabelDraftAsync(AddStockDraftEntriesToLabelDraftCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> ChangeStockDraftEntriesStockDateAsync(ChangeStockDraftEntriesStockDateCommand command);

        [MustUseReturnValue]
        Task<Response<int>> GetLabelDraftEntryCandidatesCountAsync(GetLabelDraftEntryCandidatesCountRequest request);

        [MustUseReturnValue]
        Task<Response<GetLabelDraftEntryCandidatesPageResult>> GetLabelDraftEntryCandidatesPageAsync(GetLabelDraftEntryCandidatesPageRequest request);
    }
}
