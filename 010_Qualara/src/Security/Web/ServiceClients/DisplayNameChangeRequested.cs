/*
 * Message implementing IMessage that carries a requested display name for a user id within a
 * tenant. It also holds envelope data: creation time, event type, sender module and a serialized
 * message id. No member is required, so any member may stay at its default.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Security.Web.ServiceClients
{
    public class DisplayNameChangeRequested : IMessage
    {
        public DateTimeOffset CreatedAt
        {
            get;
            set;
        }

        public string DisplayName
        {
            get;
            set;
        }

        public string EventType
        {
            get;
            set;
        }

        public string SenderModule
        {
            get;
            set;
        }

        public int SerializedMessageId
        {
            get;
            set;
        }

        public TenantDescriptor Tenant
        {
            get;
            set;
        }

        public int UserId
        {
            get;
            set;
        }
    }
}
