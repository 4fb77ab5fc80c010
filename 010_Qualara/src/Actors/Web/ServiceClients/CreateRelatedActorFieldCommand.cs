/*
 * Command to create a related-actor field, tied by id to a relation type and a relation role and
 * named by a display name and a system name.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateRelatedActorFieldCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }

        public List<IModelUpdateContract<RelatedActorField>> ModelUpdates { get; set; }

        public required int RelationRoleId { get; set; }

        public required int RelationTypeId { get; set; }

        public required string SystemName { get; set; }

        /// <summary>
        /// ModelUpdates starts empty, ready for RelatedActorField updates.
        /// </summary>
        public CreateRelatedActorFieldCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<RelatedActorField>>();
        }
    }
}
