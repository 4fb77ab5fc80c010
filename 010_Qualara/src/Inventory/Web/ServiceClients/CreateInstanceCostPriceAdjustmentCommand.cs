/*
 * Groups the required stock entry creation commands of one instance cost price adjustment;
 * declared result is int.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateInstanceCostPriceAdjustmentCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
    {
        public required IList<CreateStockEntryCommand> CreateEntriesCommands { get; set; }
    }
}
