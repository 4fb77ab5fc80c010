/*
 * Message pairing a UserId with an OrganizationalUnitId, plus the shared IMessage fields: creation
 * time, event type, sender module, serialized id and optional tenant.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;

namespace Qualara.Security.Web.ServiceClients;

public class UserOrganizationalUnitChangedMessage : IMessage
{
    public DateTimeOffset CreatedAt { get; set; }
    public string EventType { get; set; }
    public int OrganizationalUnitId { get; set; }
    public string SenderModule { get; set; }
    public int SerializedMessageId { get; set; }
    public TenantDescriptor? Tenant { get; set; }
    public int UserId { get; set; }
}
