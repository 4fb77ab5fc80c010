/*
 * Message for a deleted task. It carries the same tenant, sender module, event type, creation time
 * and serialized message id as SchedulingTaskChangedMessage, but only a TaskId beyond those.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class SchedulingTaskDeletedMessage : IMessage
    {
        public DateTimeOffset CreatedAt { get; set; }
        public string EventType { get; set; }
        public string SenderModule { get; set; }
        public int SerializedMessageId { get; set; }
        public int TaskId { get; set; }
        public TenantDescriptor Tenant { get; set; }
    }
}
