namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve a product entity by its identifier, optionally from the shadow context
/// </summary>
public class GetProductRequest : IRequest
{
    /// <summary>
    /// Gets or sets an optional flag indicating whether the product should be retrieved from the shadow context
    /// </summary>
    public Optional<bool> InShadow { get; set; }

    /// <summary>
    /// Gets or sets the required unique product identifier used to retrieve the corresponding product entity
    /// </summary>
    public required int Id { get; set; }
}
