using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a request to change a relation.
    /// </summary>
    public class ChangeActorRelationModelUpdate : IModelUpdateContract<ActorRelation>
    {
        /// <summary>
        /// Required. An identifier for the current actor.
        /// </summary>
        public required int CurrentActorId { get; set; }

        /// <summary>
        /// Required. An identifier for the related actor that this relationship is with.
        /// </summary>
        public required int RelatedActorId { get; set; }

        /// <summary>
        /// Required. The id of the role that the related actor plays in the actor's relation.
        /// </summary>
        public required int RelationRoleId { get; set; }

        /// <summary>
        /// Required. The type of relationship between the actors.
        /// </summary>
        public required int RelationTypeId { get; set; }
    }
}
