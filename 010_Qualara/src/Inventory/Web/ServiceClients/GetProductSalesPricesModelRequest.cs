namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve sales price information for a specific product within a given organizational unit
/// </summary>
public class GetProductSalesPricesModelRequest : IRequest
{
    /// <summary>
    /// Optional flag that indicates whether the sales prices should be retrieved from the shadow context
    /// </summary>
    public Optional<bool> InShadow { get; set; }

    /// <summary>
    /// An optional organizational unit identifier to scope the lookup to
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }

    /// <summary>
    /// Optional product identifier to retrieve the sales prices for
    /// </summary>
    public Optional<int> ProductId { get; set; }
}
