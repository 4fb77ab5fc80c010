using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for linking an available role to an actor.
    /// </summary>
    public class AddRelatedRoleModelUpdate : IModelUpdateContract<Role>
    {
        /// <summary>
        /// The id of the related role to link to this actor.
        /// </summary>
        public required int RoleId { get; set; }
    }
}
