/*
 * Describes an inventory item for display: a product id, identifier and kind with a text label,
 * nullable instance and variant ids, and flags for a sold instance and a shadow item.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryItemDescriptor
    {
        public string DisplayText { get; set; }
        public int? InstanceId { get; set; }
        public bool IsInstanceSold { get; set; }
        public bool IsShadow { get; set; }
        public int ProductId { get; set; }
        public string ProductIdentifier { get; set; }
        public ProductKind ProductKind { get; set; }
        public int? VariantId { get; set; }
    }
}
