using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for adding roles to an actor.
    /// </summary>
    public class AddActorRolesUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// The system names of the roles to add.
        /// </summary>
        public required IList<string> RoleSystemNames { get; set; }
    }
}
