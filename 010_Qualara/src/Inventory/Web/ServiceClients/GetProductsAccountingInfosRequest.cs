namespace Qualara.Inventory.Web.ServiceClients;

using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// A request to retrieve product accounting information for a collection of products in a specific organizational unit
/// </summary>
public class GetProductsAccountingInfosRequest : IRequest
{
    /// <summary>
    /// A mandatory read-only collection of product identifiers to retrieve accounting information for
    /// </summary>
    public required IReadOnlyList<int> Ids { get; set; }

    /// <summary>
    /// A mandatory product organizational unit identifier to filter the accounting information by
    /// </summary>
    public required int OrganizationalUnitId { get; set; }
}
