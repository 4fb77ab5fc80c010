/*
 * Command returning Unit that applies model updates to the SearchTag identified by EntityId.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateSearchTagCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }
        public List<IModelUpdateContract<SearchTag>> ModelUpdates { get; set; }


        public UpdateSearchTagCommand()
        {
            // The list starts empty rather than null.
            ModelUpdates = [];
        }
    }
}
