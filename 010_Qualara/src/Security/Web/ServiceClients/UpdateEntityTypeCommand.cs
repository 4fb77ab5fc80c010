/*
 * Same pattern as UpdateEntityCommand for entity types: the target is chosen by the required
 * SystemName, and the changes are IModelUpdateContract<EntityType> items in ModelUpdates.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class UpdateEntityTypeCommand
        : ICommandWithResult<Unit>
    {
        /// <summary>
        /// The list starts empty rather than null.
        /// </summary>
        public UpdateEntityTypeCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<EntityType>>();
        }

        public List<IModelUpdateContract<EntityType>> ModelUpdates { get; set; }
        public required string SystemName { get; set; }
    }
}
