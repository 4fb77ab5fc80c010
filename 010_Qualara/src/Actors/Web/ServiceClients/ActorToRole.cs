using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an actor-to-role link.
    /// </summary>
    [DebuggerDisplay("ActorToRole Id={Id}")]
    public class ActorToRole
    {
        /// <summary>
        /// Gets the actor when using the tracked many-to-many pattern.
        /// </summary>
        public Actor Actor { get; set; }
        /// <summary>
        /// Link identifier.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Gets the role when using the tracked many-to-many pattern.
        /// </summary>
        public Role Role { get; set; }
    }
}
