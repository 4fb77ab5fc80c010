/*
 * Command that applies a required list of model updates to the instalment plan entity with the
 * given EntityId.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateProductInstanceInstalmentPlanCommand : ICommand
    {
        public required int EntityId { get; set; }
        public required IList<IModelUpdateContract<ProductInstanceInstalmentPlan>> ModelUpdates { get; set; }
    }
}
