/*
 * Flattens a product and an optional variant into one row with the product's display name,
 * identifier, category, kind, trade item number and instance support flag.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ProductVariantItem
{
    public string DisplayValue { get; set; }

    public bool IsProductInstancesSupported { get; set; }

    public string ProductCategoryDisplayName { get; set; }

    public string ProductDisplayName { get; set; }

    public string? ProductGlobalTradeItemNumber { get; set; }

    public int ProductId { get; set; }

    public string ProductIdentifier { get; set; }

    public ProductKind ProductKind { get; set; }

    public int? VariantId { get; set; }
}
