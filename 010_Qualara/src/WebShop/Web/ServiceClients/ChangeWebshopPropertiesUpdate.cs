/*
 * A webshop model update with nine Optional properties covering stock display, integration kind,
 * auto sync, name, organizational unit, payment option, shipping category and stock units; none is
 * required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class ChangeWebshopPropertiesUpdate : IModelUpdateContract<Webshop>
    {
        public Optional<bool> AllowNegativeStock { get; set; }
        public Optional<bool> DisplayAvailableStockCount { get; set; }
        public Optional<WebshopIntegrationKind> IntegrationKind { get; set; }
        public Optional<bool> IsAutoSync { get; set; }
        public Optional<string> Name { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public Optional<int> PaymentOptionId { get; set; }
        /// <summary>
        /// This wraps int?, so a present value may be null, whereas OrganizationalUnitId and
        /// PaymentOptionId wrap plain int and cannot carry null.
        /// </summary>
        public Optional<int?> ShippingCategoryId { get; set; }
        public Optional<int[]> StockOrganizationalUnitIds { get; set; }
    }
}
