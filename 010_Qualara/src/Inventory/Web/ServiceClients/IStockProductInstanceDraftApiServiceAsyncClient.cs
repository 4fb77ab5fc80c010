using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Awaitable forms of the product instance draft operations, on top of the blocking interface this
/// one inherits.
/// </summary>
public interface IStockProductInstanceDraftApiServiceAsyncClient : IStockProductInstanceDraftApiServiceClient
{
    /// <exception cref="BadRequestException">If the command parameter is invalid.</exception>
    [MustUseReturnValue] Task<Response<int>> CreateStockProductInstanceDraftAsync(CreateStockProductInstanceDraftCommand command);

    /// <param name="command">
    /// A command holding the id of the stock product instance drafts to delete,
    /// and a column selection definition of related entities to load.
    /// </param>
    [MustUseReturnValue] Task<Response<Unit>> DeleteStockProductInstanceDraftAsync(
            DeleteStockProductInstanceDraftCommand command);
    
    /// <summary>
    /// Gets the stock product instance drafts related to the specified
    /// <see cref="StockDraftEntry">stock draft entry</see>.
    /// </summary>
    [MustUseReturnValue] Task<Response<IList<StockProductInstanceDraft>>> GetProductInstanceDraftsForStockDraftEntryAsync(
	    GetProductInstanceDraftsForStockDraftEntryRequest request);
    
    /// <param name="command">A command holding the updates.</param>
    [MustUseReturnValue] Task<Response<Unit>> UpdateStockProductInstanceDraftAsync(
            UpdateStockProductInstanceDraftCommand command);
}
