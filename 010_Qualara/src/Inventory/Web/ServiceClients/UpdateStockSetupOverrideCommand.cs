/*
 * Command that applies a required list of model updates to one stock setup override, within a
 * required organizational unit.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateStockSetupOverrideCommand : ICommand
    {
        public required int EntityId { get; set; }
        public required IList<IModelUpdateContract<StockSetupOverride>> ModelUpdates { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
}
