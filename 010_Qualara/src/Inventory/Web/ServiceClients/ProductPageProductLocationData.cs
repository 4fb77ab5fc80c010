using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductPageProductLocationData"/>.
    /// </summary>
    public class ProductPageProductLocationData
    {
        #region Public properties

        /// <summary>
        /// Without a value when availability was not requested.
        /// </summary>
        public Optional<ProductAvailabilityInLocationModel> Availability { get; set; }

        /// <summary>
        /// <see cref="ProductLocation.Id"/>
        /// </summary>
        public int ProductLocationId { get; set; }

        #endregion
    }
}
