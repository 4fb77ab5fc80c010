namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve a list of products by their identifiers
/// </summary>
public class GetProductsByIdentifiersRequest : IRequest
{
    /// <summary>
    /// Gets or sets a list of required identifiers for products to be retrieved
    /// </summary>
    public required List<string> Identifiers { get; set; }
}
