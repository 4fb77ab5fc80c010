/*
 * Requests a stock metadata record from a display name and a system name, and is answered with the
 * shared CreateResult type.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateStockMetadataRecordCommand : ICommandWithResult<CreateResult>
    {
        /// <summary>
        /// ModelUpdates starts empty, so only the two names must be set.
        /// </summary>
        public CreateStockMetadataRecordCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<StockMetadataRecord>>();
        }

        public required string DisplayName { get; set; }
        public List<IModelUpdateContract<StockMetadataRecord>> ModelUpdates { get; set; }
        public required string SystemName { get; set; }
    }
}
