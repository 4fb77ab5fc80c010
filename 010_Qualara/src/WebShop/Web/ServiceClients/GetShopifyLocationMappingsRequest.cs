using Qualara.Core.Contract.Api.Requests;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving Shopify location mappings for a webshop.
/// </summary>
public class GetShopifyLocationMappingsRequest : IRequest
{
    /// <summary>
    ///     Gets and sets the identifier of the webshop.
    /// </summary>
    public required int WebshopId { get; set; }
}
