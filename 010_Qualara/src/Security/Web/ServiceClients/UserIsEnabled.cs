/*
 * Message naming one user by UserId, plus the common IMessage fields: creation time, event type,
 * sender module, serialized id and optional tenant.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;

namespace Qualara.Security.Web.ServiceClients;

public class UserIsEnabled : IMessage
{
    public DateTimeOffset CreatedAt { get; set; }
    public string EventType { get; set; }
    public string SenderModule { get; set; }
    public int SerializedMessageId { get; set; }
    public TenantDescriptor? Tenant { get; set; }
    public int UserId { get; set; }
}
