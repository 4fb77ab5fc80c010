namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Stock count and value of one product instance.
    /// </summary>
    public class ProductInstanceStockValue
    {
        #region Public properties

        public int InstanceId { get; set; }

        /// <summary>
        /// The value of <see cref="StockCount"/> multiplied with the unit price 
        /// (the product instance's <see cref="Product.SalesAmounts"/> value converted to the OU currency's <see cref="Currency.PriceDecimalCount"/>)
        /// </summary>
        public decimal StockValue { get; set; }

        /// <summary>
        /// Example: a StockCount of 3 at a unit price of 9.99 gives a StockValue of 29.97.
        /// </summary>
        public decimal StockCount { get; set; }

        #endregion
    }
}
