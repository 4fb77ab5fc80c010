using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a message published when actors are scrambled.
    /// </summary>
    public class ActorScrambledMessage : IMessage
    {
        /// <summary>
        /// Gets the id of the scrambled actor.
        /// </summary>
        public int ActorId { get; set; }

        /// <inheritdoc />
        public DateTimeOffset CreatedAt { get; set; }

        /// <inheritdoc />
        public string EventType { get; set; }

        /// <inheritdoc />
        public string SenderModule { get; set; }

        /// <inheritdoc />
        public int SerializedMessageId { get; set; }

        /// <inheritdoc />
        public TenantDescriptor Tenant { get; set; }
    }
}
