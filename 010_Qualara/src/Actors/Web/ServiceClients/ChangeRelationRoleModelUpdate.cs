using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a request to change which represent an actor relationship.
    /// </summary>
    public class ChangeRelationRoleModelUpdate : IModelUpdateContract<ActorRelationRole>
    {
        /// <summary>
        /// Optional. The display name.
        /// </summary>
        public Optional<string> DisplayName { get; set; }

        /// <summary>
        /// Optional. The system name.
        /// </summary>
        public Optional<string> SystemName { get; set; }
    }
}
