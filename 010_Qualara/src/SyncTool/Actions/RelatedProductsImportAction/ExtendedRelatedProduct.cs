/*
 * Pairs a destination product with its current related products for diffing.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.RelatedProductsImportAction;

public class ExtendedRelatedProduct
{
    public Product Product;
    public List<RelatedProduct> RelatedProductItems;
}
