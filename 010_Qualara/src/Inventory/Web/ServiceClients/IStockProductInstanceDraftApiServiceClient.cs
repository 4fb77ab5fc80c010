using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Blocking client for stock product instance drafts. The create call returns the new draft's id as
/// an int inside the response.
/// </summary>
public interface IStockProductInstanceDraftApiServiceClient
{
    /// <exception cref="BadRequestException">If the command parameter is invalid.</exception>
    [MustUseReturnValue] Response<int> CreateStockProductInstanceDraft(CreateStockProductInstanceDraftCommand command);

    /// <param name="command">
    /// A command holding the id of the stock product instance drafts to delete,
    /// and a column selection definition of related entities to load.
    /// </param>
    [MustUseReturnValue] Response<Unit> DeleteStockProductInstanceDraft(
            DeleteStockProductInstanceDraftCommand command);
    
    /// <summary>
    /// Gets the stock product instance drafts related to the specified
    /// <see cref="StockDraftEntry">stock draft entry</see>.
    /// </summary>
    [MustUseReturnValue] Response<IList<StockProductInstanceDraft>> GetProductInstanceDraftsForStockDraftEntry(
	    GetProductInstanceDraftsForStockDraftEntryRequest request);
    
    /// <param name="command">A command holding the updates.</param>
    [MustUseReturnValue] Response<Unit> UpdateStockProductInstanceDraft(UpdateStockProductInstanceDraftCommand command);
}
