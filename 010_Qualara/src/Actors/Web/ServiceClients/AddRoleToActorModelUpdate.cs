using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for linking an available role to an actor.
    /// </summary>
    public class AddRoleToActorModelUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// The id of the role to link to this actor.
        /// </summary>
        public required int RoleId { get; set; }
    }
}
