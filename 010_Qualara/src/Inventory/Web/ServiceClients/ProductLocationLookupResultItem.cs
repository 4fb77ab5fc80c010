/*
 * Pairs a product location returned by a lookup with a nullable count of items available there.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductLocationLookupResultItem"/>
    /// </summary>
    public class ProductLocationLookupResultItem
    {
        #region Public properties

        public decimal? AvailableCount { get; set; }

        public ProductLocation ProductLocation { get; set; }

        #endregion
    }
}
