/*
 * Command pairing a required EntityId with Role model updates and returning Unit; the constructor
 * starts the update list empty, not null.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public class UpdateRoleCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }

        public List<IModelUpdateContract<Role>> ModelUpdates { get; set; }

        public UpdateRoleCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<Role>>();
        }
    }
}
