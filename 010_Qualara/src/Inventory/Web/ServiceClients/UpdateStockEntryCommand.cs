/*
 * Command returning Unit that applies model updates to one StockEntry. An Optional SkipAdjustments
 * flag rides along with the update.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateStockEntryCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }
        public List<IModelUpdateContract<StockEntry>> ModelUpdates { get; set; }
        public Optional<bool> SkipAdjustments { get; set; }


        public UpdateStockEntryCommand()
        {
            // Starts with an empty list, so updates can be added directly.
            ModelUpdates = [];
        }
    }
}
