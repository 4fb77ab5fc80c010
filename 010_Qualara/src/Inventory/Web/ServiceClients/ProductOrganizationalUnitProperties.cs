using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductOrganizationalUnitProperties"/>
    /// </summary>
    public class ProductOrganizationalUnitProperties
    {
        #region Public properties

        /// <summary>
        /// Product data loaded for one organizational unit of a product page.
        /// </summary>
        public Optional<ProductPageOrganizationalUnitAvailabilityResult> Availability { get; set; }

        /// <summary>
        /// An optional opportunity. Publishers can use it to enhance the product page when multiple organizational units were requested. 
        /// Publishers can check it for its <see cref="IOptional.HasValue"/> state and populate it with the current sales price if requested.
        /// Clients must check <see cref="IOptional.HasValue"/> even if they requested it explicitly.
        /// </summary>
        public Optional<GetCurrentProductSalesPriceResult> CurrentSalesPrice { get; set; }

        /// <summary>
        /// An optional opportunity. Publishers can use it to enhance the product page when multiple organizational units were requested. 
        /// Publishers can check it for its <see cref="IOptional.HasValue"/> state and populate it with the current sales price without VAT if requested.
        /// Clients must check <see cref="IOptional.HasValue"/> even if they requested it explicitly.
        /// </summary>
        public Optional<GetCurrentProductSalesPriceWithoutVatResult> CurrentSalesPriceWithoutVat { get; set; }

        /// <summary>
        /// When access is denied, the Optional members may stay without a value; check IsSuccess
        /// and ResultCode before reading them.
        /// </summary>
        public bool IsAccessDenied { get; set; }

        public bool IsSuccess { get; set; }

        public int OrganizationalUnitId { get; set; }

        /// <summary>
        /// Without a value when these properties were not requested or could not be loaded.
        /// </summary>
        public Optional<ProductOverridablePropertiesModel> OverridableProperties { get; set; }

        public ProductOrganizationalUnitPropertiesResultCode ResultCode { get; set; }

        /// <summary>
        /// Without a value when sales prices were not requested.
        /// </summary>
        public Optional<IList<GetProductSalesPriceResult>> SalesPrices { get; set; }

        #endregion
    }
}
