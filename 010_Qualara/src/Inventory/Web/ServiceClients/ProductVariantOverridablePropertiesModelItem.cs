/*
 * Pairs a variant id with its overridable properties model.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ProductVariantOverridablePropertiesModelItem
{
    public ProductVariantOverridablePropertiesModel OverridablePropertiesModel { get; set; }

    public int VariantId { get; set; }
}
