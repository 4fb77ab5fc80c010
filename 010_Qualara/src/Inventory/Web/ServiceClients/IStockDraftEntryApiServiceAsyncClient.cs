/*
 * Declares the awaitable client for individual stock draft entries, extending
 * IStockDraftEntryApiServiceClient. Every member takes one command or request and returns a Task
 * of Response<T>. Unit again stands for an empty payload. Some lookups nest GetResult<T>, and
 * batch calls return lists of KeyedResult<int, T>, so each item in the list carries its own int
 * key beside its value.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Implementing this interface also requires implementing every member of
/// IStockDraftEntryApiServiceClient.
/// </summary>
public interface IStockDraftEntryApiServiceAsyncClient : IStockDraftEntryApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> AddReservationsToStockDraftAsync(AddReservationsToStockDraftCommand command);

    [MustUseReturnValue]
    Task<Response<CheckAllBookingRequisitionsProcessedResult>> CheckAllBookingRequisitionsProcessedAsync(CheckAllBookingRequisitionsProcessedRequest request);

    [MustUseReturnValue]
    Task<Response<CreateStockAppendixWithDraftEntriesResult>> CreateStockAppendixWithDraftEntriesAsync(CreateStockAppendixWithDraftEntriesCommand command);

    /// <summary>
    /// The batch create returns CreateStockDraftEntriesResult, while the single create below
    /// returns a StockDraftEntryReference.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<CreateStockDraftEntriesResult>> CreateStockDraftEntriesAsync(CreateStockDraftEntriesCommand command);

    [MustUseReturnValue]
    Task<Response<StockDraftEntryReference>> CreateStockDraftEntryAsync(CreateStockDraftEntryCommand command);

    [MustUseReturnValue]
    Task<Response<GetAppendixPageByBookingOperationPageResult>> GetAppendixPageByBookingOperationAsync(GetAppendixPageByBookingOperationRequest request);

    /// <summary>
    /// The only member whose payload is a DateTimeOffset.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<DateTimeOffset>> GetProductsToResetDateAsync(GetProductsToResetDateRequest request);

    [MustUseReturnValue]
    Task<Response<GetProductsToResetPageResult>> GetProductsToResetPageAsync(GetProductsToResetPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetReservationsPageResult>> GetReservationsPageAsync(GetReservationsPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<ResetNotCountedRequisition>>> GetResetNotCountedRequisitionAsync(GetResetNotCountedRequisitionRequest request);

    /// <summary>
    /// GetStockDraftEntriesAsync returns a List&lt;StockDraftEntry&gt;, while the next call returns
    /// each entry paired with an int key.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<List<StockDraftEntry>>> GetStockDraftEntriesAsync(GetStockDraftEntriesRequest request);

    /// <summary>
    /// The IList of KeyedResult&lt;int, StockDraftEntry&gt; nests a collection inside Response
    /// inside Task.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, StockDraftEntry>>>> GetStockDraftEntriesByIdsAsync(GetStockDraftEntriesByIdsRequest request);

    [MustUseReturnValue]
    Task<Response<GetStockDraftEntriesCountedInfoResult>> GetStockDraftEntriesCountedInfoAsync(GetStockDraftEntriesCountedInfoRequest request);

    [MustUseReturnValue]
    Task<Response<GetStockDraftEntriesOriginalStockDatesResult>> GetStockDraftEntriesOriginalStockDatesAsync(GetStockDraftEntriesOriginalStockDatesRequest request);

    [MustUseReturnValue]
    Task<Response<GetStockDraftEntriesPageResult>> GetStockDraftEntriesPageAsync(GetStockDraftEntriesPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<StockDraftEntry>>> GetStockDraftEntryAsync(GetStockDraftEntryRequest request);

    [MustUseReturnValue]
    Task<Response<GetStockDraftEntryInfoPageResult>> GetStockDraftEntryInfoPageAsync(GetStockDraftEntryInfoPageRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> MakeStockDraftEntryMutableAsync(MakeStockDraftEntryMutableCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> RemoveStockDraftEntriesAsync(RemoveStockDraftEntriesCommand command);

    [MustUseReturnValue]
    Task<Response<ResetNotCountedResult>> ResetNotCountedProductsAsync(ResetNotCountedProductsCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> SetStockFinancialDateAsync(SetStockFinancialDateCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateStockDraftEntryAsync(UpdateStockDraftEntryCommand command);

    /// <summary>
    /// Price updates return a per-item List of KeyedResult&lt;int,
    /// StockDraftEntryPriceUpdateResult&gt;, so the result of each update is reported separately,
    /// not as one overall outcome.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<List<KeyedResult<int, StockDraftEntryPriceUpdateResult>>>> UpdateStockDraftEntryPricesAsync(UpdateStockDraftEntryPricesCommand command);
}
