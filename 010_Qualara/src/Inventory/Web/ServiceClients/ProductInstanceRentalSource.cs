namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductInstanceRentalSource"/>
    /// </summary>
    public class ProductInstanceRentalSource
    {
        #region Public properties

        /// <summary>
        /// Id of the source entity, read together with Type.
        /// </summary>
        public int Id { get; set; }

        public string Type { get; set; }

        #endregion
    }
}
