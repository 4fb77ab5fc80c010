namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve a collection of product entities from the inventory management system
/// </summary>
public class GetProductsRequest : IRequest
{
    /// <summary>
    /// Optional collection of category identifiers to filter the products by
    /// </summary>
    public Optional<IList<int>> CategoryIds { get; set; }

    /// <summary>
    /// Optional collection of numeric identifiers to filter the products by
    /// </summary>
    public Optional<IList<int>> Ids { get; set; }

    /// <summary>
    /// Optional specification of which projection properties of the inventory product entity should be included in the response output
    /// </summary>
    public Optional<ProductProperties> PropertiesToLoad { get; set; }
}
