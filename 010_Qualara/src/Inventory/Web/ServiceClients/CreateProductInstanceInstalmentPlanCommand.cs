/*
 * Requests an instalment plan and returns no result; DisplayName, SystemName and ModelUpdates are
 * required, so each must be set in the initializer.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateProductInstanceInstalmentPlanCommand : ICommand
    {
        public required string DisplayName { get; set; }
        public required System.Collections.Generic.IList<IModelUpdateContract<ProductInstanceInstalmentPlan>> ModelUpdates { get; set; }
        public required string SystemName { get; set; }
    }
}
