namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve category information for products in organizational units
/// </summary>
public class GetProductsCategoryInfosRequest : IRequest
{
    /// <summary>
    /// A required list of keys, each referencing a product and an organizational unit
    /// </summary>
    public required IList<OrganizationalUnitToEntityKey> Products { get; set; }
}
