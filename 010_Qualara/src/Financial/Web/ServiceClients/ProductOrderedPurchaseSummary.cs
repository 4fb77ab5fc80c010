namespace Qualara.Financial.Web.ServiceClients
{

    /// <summary>
    /// Product ordered purchase summary.
    /// </summary>
    public class ProductOrderedPurchaseSummary
    {

        /// <summary>
        /// Product ordered purchase summary details.
        /// </summary>
        public IList<ProductOrderedPurchaseSummaryDetails> Details { get; set; } = new List<ProductOrderedPurchaseSummaryDetails>();

        /// <summary>
        /// Match key.
        /// </summary>
        public required PurchaseOrderMatchKey MatchKey { get; set; }

        /// <summary>
        /// Ordered quantity.
        /// </summary>
        public decimal OrderedQuantity { get; set; }

    }

}
