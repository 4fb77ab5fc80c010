namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve availability information for a collection of products
/// </summary>
public class GetProductsAvailabilityRequest : IRequest
{
    /// <summary>
    /// Optional identifier of the organizational unit to filter product availability by
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }

    /// <summary>
    /// A required collection of stock items identifying the products to retrieve availability information for
    /// </summary>
    public required List<StockItem> ProductIdentifiers { get; set; }
}
