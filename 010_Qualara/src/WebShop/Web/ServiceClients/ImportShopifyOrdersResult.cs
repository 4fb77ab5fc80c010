namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents the result of the Shopify order import.
/// </summary>
public class ImportShopifyOrdersResult
{
    /// <summary>
    ///     Gets and sets the number of new orders imported from Shopify.
    /// </summary>
    public required int NewOrdersCount { get; set; }
}
