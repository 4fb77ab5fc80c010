using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="ProductOverridablePropertiesModel"/>.
    /// </summary>
    public class ProductOverridablePropertiesModel
    {
        #region Public properties

        /// <summary>
        /// Null whenever IsEnabled is false.
        /// </summary>
        public decimal? CostPrice { get; set; }

        /// <summary>
        /// <see cref="Product.CostAmount"/>
        /// </summary>
        public decimal? DefaultCostPrice { get; set; }

        /// <summary>
        /// When <c>true</c>, <see cref="CostPrice"/> is significant and may have a specific value.
        /// Otherwise, <see cref="CostPrice"/> is not significant and it is <c>null</c>.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// <see cref="Product.OrganizationalUnitId"/>
        /// </summary>
        public int OrganizationalUnitId { get; set; }

        /// <summary>
        /// <see cref="ProductProperty.OrganizationalUnitId"/>
        /// </summary>
        public int StockOrganizationalUnitId { get; set; }

        #endregion
    }
}
