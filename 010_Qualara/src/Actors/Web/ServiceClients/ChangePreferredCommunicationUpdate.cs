using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing actors preferred communication.
    /// </summary>
    public class ChangePreferredCommunicationUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Optional. Whether customer consent is received.
        /// </summary>
        public Optional<bool> IsConsentReceived { get; set; }
        
        /// <summary>
        /// Optional. The accounting organization unit's id to assign to actor's preferred communication.
        /// </summary>
        public Optional<int> OuId { get; set; }

        /// <summary>
        /// Optional. The preferred communication kind. Leave this empty to remove preferred communication.
        /// </summary>
        public Optional<PreferredCommunicationKind> PreferredCommunicationKind { get; set; }
    }
}
