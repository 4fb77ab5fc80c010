namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve the count of products based on specified filtering criteria
/// </summary>
public class GetProductsCountRequest : IRequest
{
    /// <summary>
    /// Gets or sets the non-null required filter to apply to the product counting operation
    /// </summary>
    public required ProductFilterModel Filter { get; set; }

    /// <summary>
    /// Optional identifier of the organizational unit to scope the count to
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }
}
