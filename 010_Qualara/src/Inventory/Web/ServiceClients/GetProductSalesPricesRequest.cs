namespace Qualara.Inventory.Web.ServiceClients;

using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to get the prices of a Inventory product with specific ids of the sales price types for the specific product in a given organizational unit
/// </summary>    
public class GetProductSalesPricesRequest : IRequest
{
    /// <summary>
    /// An optional organizational unit identifier to scope the sales prices to
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }

    /// <summary>
    /// A required product identifier
    /// </summary>
    public required int ProductId { get; set; }

    /// <summary>
    /// A required list of sales price type identifiers for which the prices are requested
    /// </summary>
    public required List<int> SalesPriceTypesIds { get; set; }
}
