/*
 * Command to create several relations for the current actor in one call, with List<int> as its
 * result type. It is the batch form of CreateActorRelationCommand.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorRelationsCommand : ICommandWithResult<List<int>>, IMayDependOnInputCommand<int>
    {
        public required int CurrentActorId { get; set; }

        public List<IModelUpdateContract<ActorRelation>> ModelUpdates { get; set; }

        public required List<Relation> Relations { get; set; }

        /// <summary>
        /// ModelUpdates starts as an empty list.
        /// </summary>
        public CreateActorRelationsCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<ActorRelation>>();
        }
    }
}
