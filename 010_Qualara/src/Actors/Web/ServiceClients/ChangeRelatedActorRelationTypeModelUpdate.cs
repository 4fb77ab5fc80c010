using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing the relation type of a related actor.
    /// </summary>
    public class ChangeRelatedActorRelationTypeModelUpdate : IModelUpdateContract<IDataField>
    {
        /// <summary>
        /// Optional. The id of the relation type.
        /// </summary>
        public Optional<int> RelationType { get; set; }
    }
}
