/*
 * Command to create a relation role from a display name and a system name, with further
 * ActorRelationRole updates in ModelUpdates.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorRelationRoleCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }

        public List<IModelUpdateContract<ActorRelationRole>> ModelUpdates { get; set; }

        public required string SystemName { get; set; }

        /// <summary>
        /// Starts ModelUpdates empty, so updates can be added without null checks.
        /// </summary>
        public CreateActorRelationRoleCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<ActorRelationRole>>();
        }
    }
}
