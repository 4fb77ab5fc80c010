using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a message published when an actor has been updated.
    /// </summary>
    public class ActorUpdatedMessage : IMessage
    {
        /// <summary>
        /// Gets the id of the updated actor.
        /// </summary>
        public int ActorId { get; set; }

        /// <summary>
        /// Gets the actor roles.
        /// </summary>
        public IList<string> ActorRoles { get; set; } = new List<string>();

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
