/*
 * Message carrying a batch of user ids. UserIds must be set at creation and is exposed as an
 * IReadOnlyList, beside the shared IMessage fields.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;
using System.Collections.Generic;

namespace Qualara.Security.Web.ServiceClients;

public class UsersDisabled : IMessage
{
    public DateTimeOffset CreatedAt { get; set; }
    public string EventType { get; set; }
    public string SenderModule { get; set; }
    public int SerializedMessageId { get; set; }
    public TenantDescriptor? Tenant { get; set; }
    public required IReadOnlyList<int> UserIds { get; set; }
}
