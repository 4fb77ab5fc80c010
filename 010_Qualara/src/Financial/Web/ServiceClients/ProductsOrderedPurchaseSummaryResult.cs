namespace Qualara.Financial.Web.ServiceClients
{

    /// <summary>
    /// Product ordered purchase quantities.
    /// </summary>
    public class ProductsOrderedPurchaseSummaryResult
    {

        /// <summary>
        /// Purchase summaries.
        /// </summary>
        public IList<ProductOrderedPurchaseSummary> Summary { get; set; } = new List<ProductOrderedPurchaseSummary>();

    }

}
