namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;

/// <summary>
/// A request item representing a composite key to identify a specific product instance or variant for barcode retrieval scenarios
/// </summary>
public class GetProductsBarCodesRequestItem
{
    /// <summary>
    /// Gets or sets the product identifier that serves as the mandatory base identifier for locating products in barcode retrieval operations
    /// </summary>
    public int ProductId { get; set; }

    /// <summary>
    /// Gets or sets the optional product instance identifier
    /// </summary>
    public Optional<int> ProductInstanceId { get; set; }

    /// <summary>
    /// Gets or sets the optional product variant identifier
    /// </summary>
    public Optional<int> ProductVariantId { get; set; }
}
