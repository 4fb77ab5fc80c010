namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductInstanceRentalResultCode"/>
    /// </summary>
    public class ProductInstancesRentalResult
    {
        #region Public properties

        /// <summary>
        /// Same shape as ProductInstanceRentalResult.
        /// </summary>
        public ProductInstanceRentalResultKind Kind { get; set; }

        #endregion
    }
}
