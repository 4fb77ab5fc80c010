/*
 * Message describing a changed task within a tenant. TaskId, EventType, SenderModule, CreatedAt
 * and SerializedMessageId are plain values. Title, StateId, Schedule and RelevanceRange are
 * Optional wrappers, so a message can leave any of those four unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class SchedulingTaskChangedMessage : IMessage
    {
        public DateTimeOffset CreatedAt { get; set; }
        public string EventType { get; set; }
        public Optional<CalendarItemRelevanceRange> RelevanceRange { get; set; }
        public Optional<CalendarTaskSchedule> Schedule { get; set; }
        public string SenderModule { get; set; }
        public int SerializedMessageId { get; set; }
        public Optional<int> StateId { get; set; }
        public int TaskId { get; set; }
        public TenantDescriptor Tenant { get; set; }
        public Optional<string> Title { get; set; }
    }
}
