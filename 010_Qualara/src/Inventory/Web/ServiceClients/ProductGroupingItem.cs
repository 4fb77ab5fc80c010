/*
 * Names one product, and optionally a variant, with a decimal quantity and a print flag.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductGroupingItem
    {
        public bool IsPrintNeeded { get; set; }
        public int ProductId { get; set; }
        public decimal Quantity { get; set; }
        public int? VariantId { get; set; }
    }
}
