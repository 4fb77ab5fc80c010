/*
 * Model with three Optional fields, so cost price, default cost price and enabled state can each
 * be set apart from the others.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateProductOverridablePropertiesModel
    {
        public Optional<decimal?> CostPrice { get; set; }
        public Optional<decimal?> DefaultCostPrice { get; set; }
        public Optional<bool> IsEnabled { get; set; }
    }
}
