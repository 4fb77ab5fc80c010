/*
 * Command returning Unit that applies a list of model updates to the ProductTemplate identified by
 * EntityId.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateProductTemplateCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }
        public List<IModelUpdateContract<ProductTemplate>> ModelUpdates { get; set; }


        public UpdateProductTemplateCommand()
        {
            // Starts with an empty list, so updates can be added directly.
            ModelUpdates = [];
        }
    }
}
