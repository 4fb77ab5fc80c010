/*
 * Command updating the entity named by the required EntityReference through a list of
 * IModelUpdateContract<Entity> items such as SetPermissionModelUpdate.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class UpdateEntityCommand
        : ICommandWithResult<Unit>
    {
        /// <summary>
        /// ModelUpdates starts empty, so callers can append updates right after construction.
        /// </summary>
        public UpdateEntityCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<Entity>>();
        }

        public required EntityReference EntityReference { get; set; }
        public List<IModelUpdateContract<Entity>> ModelUpdates { get; set; }
    }
}
