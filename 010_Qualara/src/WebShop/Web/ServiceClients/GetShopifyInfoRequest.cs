using Qualara.Core.Contract.Api.Requests;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving fundamental Shopify shop information.
/// </summary>
public class GetShopifyInfoRequest : IRequest
{
    /// <summary>
    ///     Gets and sets the Shopify connection settings (shop URL and access token).
    /// </summary>
    public required ShopifyConnectionSettings Settings { get; set; }
}
