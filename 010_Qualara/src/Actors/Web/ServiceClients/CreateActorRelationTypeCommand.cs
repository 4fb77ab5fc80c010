/*
 * Command to create a relation type that joins a left role and a right role, each with its own
 * cardinality. ChangeRelationTypeModelUpdate holds the same fields as Optionals and fits in
 * ModelUpdates.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorRelationTypeCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }

        /// <summary>
        /// The left and right sides each need both a cardinality and a role id.
        /// </summary>
        public required ActorCardinalityType LeftCardinaliryType { get; set; }

        public required int LeftRoleId { get; set; }

        public List<IModelUpdateContract<ActorRelationType>> ModelUpdates { get; set; }

        public required ActorCardinalityType RightCardinaliryType { get; set; }

        public required int RightRoleId { get; set; }

        public required string SystemName { get; set; }

        /// <summary>
        /// ModelUpdates starts as an empty list.
        /// </summary>
        public CreateActorRelationTypeCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<ActorRelationType>>();
        }
    }
}
