/*
 * Message for an intermediate chat reply: chat, user, tenant, sender module, event type, message
 * id, text and creation time.
 */
using System;
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Ai.Web.ServiceClients;

public class ChatIntermediateReplyReceived : IMessage
{
    public int ChatId { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    /// <summary>
    /// The null! initializers leave these strings and Tenant null while silencing nullable
    /// warnings, so they must be set before use.
    /// </summary>
    public string EventType { get; set; } = null!;
    public string SenderModule { get; set; } = null!;
    public int SerializedMessageId { get; set; }
    public TenantDescriptor Tenant { get; set; } = null!;
    public required string Text { get; set; }
    public int UserId { get; set; }
}
