/*
 * Expands a grouping entry with full product and variant info. It adds a nullable cost price and a
 * non-nullable sales price, which reads 0 when unset.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductGroupingItemModel
    {
        public decimal? CostPrice { get; set; }
        public bool IsPrintNeeded { get; set; }
        public ProductInfo Product { get; set; }
        public ProductVariantInfo ProductVariant { get; set; }
        public decimal Quantity { get; set; }
        public decimal SalesPrice { get; set; }
    }
}
