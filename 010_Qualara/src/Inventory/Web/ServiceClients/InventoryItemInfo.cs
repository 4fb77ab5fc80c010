/*
 * Groups product, instance and variant information objects for one inventory item, and any of the
 * three may be left null.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryItemInfo
    {
        public ProductInfo ProductInfo { get; set; }
        public ProductInstanceInfo ProductInstance { get; set; }
        public ProductVariantInfo ProductVariant { get; set; }
    }
}
