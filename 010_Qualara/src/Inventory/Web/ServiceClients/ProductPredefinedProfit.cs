namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Predefined profit, either inherited from the category or set on the product.
    /// </summary>
    public class ProductPredefinedProfit
    {
        #region Instantiation

        #endregion

        #region Public properties

        /// <summary>
        /// <c>true</c> when the category's predefined profit should be applied,
        /// <c>false</c> otherwise
        /// </summary>
        public bool InheritFromCategory { get; set; }

        /// <summary>
        /// null if this value was not set 
        /// because <see cref="InheritFromCategory"/> was <c>true</c>
        /// </summary>
        public decimal? Percent { get; set; }

        #endregion
    }
}
