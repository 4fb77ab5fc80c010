using Qualara.Core.Contract.Api.Requests;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving the available Shopify API versions from a shop's URL.
/// </summary>
public class GetShopifyApiVersionsRequest : IRequest
{
    /// <summary>
    ///     Gets and sets the Shopify connection settings (shop URL and access token).
    /// </summary>
    public required ShopifyConnectionSettings Settings { get; set; }
}
