namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve search tags for products
/// </summary>
public class GetProductsSearchTagsRequest : IRequest
{
    /// <summary>
    /// Organizational unit to get search tags in
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }

    /// <summary>
    /// Product ids to get search tags for
    /// </summary>
    public required IReadOnlyList<int> ProductIds { get; set; }
}
