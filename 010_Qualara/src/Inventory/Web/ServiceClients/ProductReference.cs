namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductReference"/>
    /// </summary>
    public class ProductReference
    {
        /// <summary>
        /// Refers to a product by Id only.
        /// </summary>
        public int Id { get; set; }
    }
}
