using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing the relation role of a related actor.
    /// </summary>
    public class ChangeRelatedActorRelationRoleModelUpdate : IModelUpdateContract<IDataField>
    {
        /// <summary>
        /// Optional. The id of the relation role.
        /// </summary>
        public Optional<int> RelationRole { get; set; }
    }
}
