/*
 * Command to relate the current actor to another actor under a relation type and a relation role.
 * It also implements IMayDependOnInputCommand<int> and declares int as its result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorRelationCommand : ICommandWithResult<int>, IMayDependOnInputCommand<int>
    {
        public required int CurrentActorId { get; set; }

        public List<IModelUpdateContract<ActorRelation>> ModelUpdates { get; set; }

        public required int RelatedActorId { get; set; }

        public required int RelationRoleId { get; set; }

        public required int RelationTypeId { get; set; }

        /// <summary>
        /// ModelUpdates starts as an empty list of ActorRelation updates.
        /// </summary>
        public CreateActorRelationCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<ActorRelation>>();
        }
    }
}
