namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductInstanceRentalResultCode"/>
    /// </summary>
    public class ProductInstanceRentalResult
    {
        #region Public properties

        /// <summary>
        /// Outcome of a rental operation.
        /// </summary>
        public ProductInstanceRentalResultKind Kind { get; set; }

        #endregion
    }
}
