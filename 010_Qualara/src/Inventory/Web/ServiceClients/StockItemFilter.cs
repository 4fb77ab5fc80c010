/*
 * Filters stock items by optional product, variant and instance ids, plus an OnlyWithInstance
 * flag.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockItemFilter
    {
        public int? InstanceId { get; set; }

        public bool OnlyWithInstance { get; set; }

        public int? ProductId { get; set; }

        public int? VariantId { get; set; }
    }
}
