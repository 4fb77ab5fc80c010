/*
 * Command returning Unit that applies the same Optional cost price, default cost price and enabled
 * fields to every product in ProductIds. It can also name an organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateProductsOverridablePropertiesCommand : ICommandWithResult<Unit>
    {
        public Optional<decimal?> CostPrice { get; set; }
        public Optional<decimal?> DefaultCostPrice { get; set; }
        public Optional<bool> IsEnabled { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public required List<int> ProductIds { get; set; }
    }
}
