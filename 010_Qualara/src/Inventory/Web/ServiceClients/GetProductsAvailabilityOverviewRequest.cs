namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve an overview of availability for a collection of products
/// </summary>
public class GetProductsAvailabilityOverviewRequest : IRequest
{
    /// <summary>
    /// Gets or sets the mandatory collection of product identifiers for which to retrieve availability overview
    /// </summary>
    public required IList<int> ProductIds { get; set; }
}
