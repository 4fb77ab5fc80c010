/*
 * Command returning Unit that applies a list of model updates to the ProductLocation identified by
 * EntityId.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateProductLocationCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }
        public List<IModelUpdateContract<ProductLocation>> ModelUpdates { get; set; }


        public UpdateProductLocationCommand()
        {
            // Starts with an empty list, so callers can add updates without creating the list
            // first.
            ModelUpdates = [];
        }
    }
}
