using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing the role of a related actor.
    /// </summary>
    public class ChangeRelatedActorRoleModelUpdate : IModelUpdateContract<RelatedActorField>, IModelUpdateContract<IDataField>
    {
        /// <summary>
        /// Optional. The system name of the role.
        /// </summary>
        public Optional<string> RoleSystemName { get; set; }
    }
}
