/*
 * Holds related products gathered at three levels (category, product and instance), each as its
 * own RelatedProductsModel.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryItemRelatedProductsModel
    {
        public RelatedProductsModel CategoryRelatedProducts { get; set; }
        public RelatedProductsModel InstanceRelatedProducts { get; set; }
        public RelatedProductsModel ProductRelatedProducts { get; set; }
    }
}
