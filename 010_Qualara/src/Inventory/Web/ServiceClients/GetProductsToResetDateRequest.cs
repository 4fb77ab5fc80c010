namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// A request to retrieve the products of a stock draft whose date is to be reset
/// </summary>
public class GetProductsToResetDateRequest : IRequest
{
    /// <summary>
    /// Gets or sets the kind of product date to reset
    /// </summary>
    public required ProductsToResetDateKind DateKind { get; set; }

    /// <summary>
    /// Gets or sets the identifier of the stock draft for which to retrieve products that need date resetting
    /// </summary>
    public required int StockDraftId { get; set; }
}
