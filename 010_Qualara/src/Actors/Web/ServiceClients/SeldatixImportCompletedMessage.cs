/*
 * Message contract implementing IMessage with only settable properties and no constructor, so
 * reference-typed ones such as Recipients and Tenant stay null until assigned.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Actors.Web.ServiceClients
{
    public class SeldatixImportCompletedMessage : IMessage
    {
        public DateTimeOffset CreatedAt { get; set; }
        public string EventType { get; set; }
        public string[] Recipients { get; set; }
        public string SenderModule { get; set; }
        public int SerializedMessageId { get; set; }
        public string SummaryInfo { get; set; }
        public TenantDescriptor Tenant { get; set; }
    }
}
