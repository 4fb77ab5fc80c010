using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an actor-to-web-address link.
    /// </summary>
    [DebuggerDisplay("ActorWebAddress Id={Id}")]
    public class ActorWebAddress
    {
        /// <summary>
        /// Link identifier.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the web address kind.
        /// </summary>
        public WebAddressKind Kind { get; set; }

        /// <summary>
        /// Gets the owning actor when using the tracked many-to-many pattern.
        /// </summary>
        public Actor Owner { get; set; }

        /// <summary>
        /// Gets the linked web address when using the tracked many-to-many pattern.
        /// </summary>
        public WebAddress WebAddress { get; set; }
    }
}
