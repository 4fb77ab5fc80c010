namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Request model to get the ProductsStockSummary collection using product id
/// </summary>
public class GetProductStockSummaryRequest : IRequest
{
    /// <summary>
    /// GroupByProductInstances flag, determines whether result should be grouped by product instances
    /// </summary>
    public Optional<bool> GroupByProductInstances { get; set; }

    /// <summary>
    /// OrganizationalUnitId filter
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }

    /// <summary>
    /// ProductId filter
    /// </summary>
    public required int ProductId { get; set; }

    /// <summary>
    /// ProductInstanceIdentifier filter, reference to product instance
    /// </summary>
    public Optional<string> ProductInstanceIdentifierPattern { get; set; }

    /// <summary>
    /// ProductInstanceSerialNumber filter, reference to product instance
    /// </summary>
    public Optional<string> ProductInstanceSerialNumberPattern { get; set; }

    /// <summary>
    /// Object to specify which property groups should be loaded in the response output
    /// </summary>
    public Optional<ProductStockSummaryProperties> PropertiesToLoad { get; set; }
}
