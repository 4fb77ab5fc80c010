namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Combination of a product with a potential variation and an instance.
    /// </summary>
    public class StockItem
    {
        /// <summary>
        /// Optional instance identifier
        /// </summary>
        public int? InstanceId { get; set; }

        public int ProductId { get; set; }

        public int? VariantId { get; set; }
    }
}
