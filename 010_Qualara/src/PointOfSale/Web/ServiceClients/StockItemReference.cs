/*
 * Points to a product, optionally narrowed by variant and instance ids.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class StockItemReference
    {
        public int? InstanceId { get; set; }

        public int ProductId { get; set; }

        public int? VariantId { get; set; }
    }
}
