/*
 * Reports whether an inventory item exists, with separate flags for a missing product, variant or
 * instance and the resolved StockItem. The flags are independent settable booleans.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryItemExistenceInfo
    {
        public bool Exists { get; set; }
        public StockItem InventoryItem { get; set; }
        public bool IsInstanceMissing { get; set; }
        public bool IsProductMissing { get; set; }
        public bool IsVariantMissing { get; set; }
    }
}
