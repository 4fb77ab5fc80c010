namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve the current availability of products
/// </summary>
public class GetProductsCurrentAvailabilityRequest : IRequest
{
    /// <summary>
    /// Optional identifier of the organizational unit to scope the availability to
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }

    /// <summary>
    /// An optional list of product identifiers for which availability is requested
    /// </summary>
    public Optional<List<int>> ProductIds { get; set; }

    /// <summary>
    /// An optional filter to only return availability for products that have been updated after the specified date
    /// </summary>
    public Optional<DateTimeOffset> UpdatedAtFrom { get; set; }
}
