namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Represents a grouped product candidate.
    /// </summary>
    public class GroupedProductCandidate
    {
        /// <summary>
        /// Gets or sets the grouping items of the connected grouped source products.
        /// </summary>
        public System.Collections.Generic.List<ProductGroupingItem> GroupingItems { get; set; } = [];

        /// <summary>
        /// Gets or sets the product candidate.
        /// </summary>
        public ProductInfo Product { get; set; }

        /// <summary>
        /// Gets or sets the aggregated quantity.
        /// </summary>
        public int Quantity { get; set; }
    }
}
