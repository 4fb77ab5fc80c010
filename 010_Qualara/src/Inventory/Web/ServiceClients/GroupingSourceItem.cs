using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Represents a grouping item.
    /// </summary>
    public class GroupingSourceItem
    {
        /// <summary>
        /// Gets or sets the product id.
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// Gets or sets the optional variant id.
        /// </summary>
        public Optional<int> VariantId { get; set; }
    }
}
