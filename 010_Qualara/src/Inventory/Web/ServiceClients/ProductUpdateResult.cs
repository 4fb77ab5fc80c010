/*
 * Reports a product update with the product id and two lists, variant delete results and variant
 * create results, that both start empty.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ProductUpdateResult
{
    public List<DeleteProductVariantResult> DeleteProductVariantResults { get; set; } = new();

    public int Id { get; set; }

    public List<ProductVariantUpdateResult> ProductVariantCreateResults { get; set; } = new();
}
