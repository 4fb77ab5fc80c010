/*
 * Wraps a ProductGroupingItemModel list that starts empty rather than null.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GroupedProductModel
    {
        public System.Collections.Generic.List<ProductGroupingItemModel> Items { get; set; } = [];
    }
}
