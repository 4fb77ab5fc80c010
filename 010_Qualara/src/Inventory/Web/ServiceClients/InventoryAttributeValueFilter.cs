/*
 * Declares this part of the partial InventoryAttributeValueFilter, adding a ProductCategoryId that
 * defaults to zero.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public partial class InventoryAttributeValueFilter
    {
        public int ProductCategoryId { get; set; }
    }
}
