using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Awaitable forms of the stock transfer operations, on top of the inherited blocking interface.
/// </summary>
public interface IStockTransferApiServiceAsyncClient : IStockTransferApiServiceClient
{
    /// <summary>
    /// Checks preconditions before a transfer and returns a result object rather than throwing on a
    /// failed check.
    /// </summary>
    [MustUseReturnValue] Task<Response<StockTransferPreconditionsResult>> CheckStockTransferPreconditionsAsync(
	    CheckStockTransferPreconditionsRequest request);

    /// <param name="command">The command that copy entry.</param>
    /// <returns>The place-holder containing id of the created stock transfer entry.</returns>
    [MustUseReturnValue] Task<Response<CreateResult>> CopyStockTransferEntryAsync(
	    CopyStockTransferEntryCommand command);

    /// <param name="command">The command that creates the stock transfer.</param>
    [MustUseReturnValue] Task<Response<CreateStockTransferResult>> CreateStockTransferAsync(
	    CreateStockTransferCommand command);

    /// <param name="command">The command that creates stock transfer entry.</param>
    /// <returns>The place-holder containing id of the created stock transfer entry.</returns>
    [MustUseReturnValue] Task<Response<CreateResult>> CreateStockTransferEntryAsync(
	    CreateStockTransferEntryCommand command);

    /// <param name="command">The command that deletes the stock transfer entry.</param>
    [MustUseReturnValue] Task<Response<DeleteResultCode>> DeleteStockTransferEntryAsync(
	    DeleteStockTransferEntryCommand command);

    /// <summary>
    /// Lists transfer entries that are out of stock, wrapped in GetListResult.
    /// </summary>
    [MustUseReturnValue] Task<Response<GetListResult<OutOfStockTransferEntry>>>
	    GetStockTransferEntriesOutOfStockAsync(GetStockTransferEntriesOutOfStockRequest request);

    /// <summary>
    /// Wrapped in GetResult, so the requested entry may be absent.
    /// </summary>
    [MustUseReturnValue] Task<Response<GetResult<StockTransferEntry>>> GetStockTransferEntryAsync(
            GetStockTransferEntryRequest request);
    
    /// <summary>
    /// One page of transfer entries, returned in a paged result type.
    /// </summary>
    [MustUseReturnValue] Task<Response<GetStockTransferEntryPagedResult>> GetStockTransferEntryPageAsync(
	    GetStockTransferEntryPageRequest request);

    /// <summary>
    /// Gets the <see cref="StockTransferOperation">stock transfer operation</see> with the specified id.
    /// </summary>
    [MustUseReturnValue] Task<Response<GetResult<StockTransferOperation>>> GetStockTransferOperationAsync(
	    GetStockTransferOperationRequest request);
    
    /// <summary>
    /// Finds the operation through a stock appendix. The GetResult wrapper allows for no matching
    /// operation.
    /// </summary>
    [MustUseReturnValue] Task<Response<GetResult<StockTransferOperation>>> GetStockTransferOperationByStockAppendixAsync(
	    GetStockTransferOperationByStockAppendixRequest request);
    
    /// <summary>
    /// Gets stock transfer operation ids by stock draft entry ids.
    /// </summary>
    [MustUseReturnValue] Task<Response<IList<StockDraftEntryToTransferOperation>>>
	    GetStockTransferOperationIdsByStockDraftEntriesAsync(
		    GetStockTransferOperationIdsByStockDraftEntriesRequest request);

    /// <summary>
    /// One page of transfer operations.
    /// </summary>
    [MustUseReturnValue] Task<Response<GetStockTransferOperationPagedResult>> GetStockTransferOperationPageAsync(
	    GetStockTransferOperationPageRequest request);
    
    /// <summary>
    /// Rebooks an existing transfer, returning only Unit.
    /// </summary>
    [MustUseReturnValue] Task<Response<Unit>> RebookStockTransferAsync(
	    RebookStockTransferCommand command);
    
    /// <summary>
    /// Rejects a whole transfer; the next two calls reject entries tied to stock draft entries
    /// instead.
    /// </summary>
    [MustUseReturnValue] Task<Response<Unit>> RejectStockTransferAsync(
	    RejectStockTransferCommand command);

    /// <summary>
    /// Batch rejection for several stock draft entries, with its own result type.
    /// </summary>
    [MustUseReturnValue] Task<Response<RejectStockTransferEntriesForStockDraftEntriesResult>>
	    RejectStockTransferEntriesForStockDraftEntriesAsync(
		    RejectStockTransferEntriesForStockDraftEntriesCommand command);

    /// <summary>
    /// Single-entry form of the batch rejection above, with a separate result type.
    /// </summary>
    [MustUseReturnValue] Task<Response<RejectStockTransferEntryForStockDraftEntryResult>>
	    RejectStockTransferEntryForStockDraftEntryAsync(
		    RejectStockTransferEntryForStockDraftEntryCommand command);

    /// <summary>
    /// Updates a transfer entry and returns Unit only.
    /// </summary>
    [MustUseReturnValue] Task<Response<Unit>> UpdateStockTransferEntryAsync(
	    UpdateStockTransferEntryCommand command);
}
