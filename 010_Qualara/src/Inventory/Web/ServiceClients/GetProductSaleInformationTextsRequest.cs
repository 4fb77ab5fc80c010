namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve product sale information texts for given product ids
/// </summary>
public class GetProductSaleInformationTextsRequest : IRequest
{
    /// <summary>
    /// A mandatory list of product identifiers for which product sale information texts shall be returned
    /// </summary>
    public required IList<int> ProductIds { get; set; }
}
