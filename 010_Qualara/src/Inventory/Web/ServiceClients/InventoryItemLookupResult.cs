/*
 * Holds one lookup hit: display text, a product id, a nullable instance id and a shadow flag.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryItemLookupResult
    {
        public string DisplayValue { get; set; }
        public bool IsShadow { get; set; }
        public int ProductId { get; set; }
        public int? ProductInstanceId { get; set; }
    }
}
