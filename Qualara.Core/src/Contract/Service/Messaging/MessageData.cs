/*
 * A message record with header fields and a serialized payload, where the tenant is set only
 * through the Create factories and read through GetTenantDescriptor.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;

namespace Qualara.Core.Contract.Service.Messaging
    ;

public class MessageData
{
    /// <summary>
    /// Held in a private field rather than a settable property, so after construction only code in
    /// this class can change it.
    /// </summary>
    private TenantDescriptor _tenantDescriptor;

    public int Id { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public string SenderModule { get; set; }
    public string EventType { get; set; }
    public string SerializedPayload { get; set; }

    public TenantDescriptor GetTenantDescriptor() => _tenantDescriptor;

    /// <summary>
    /// Sets only the tenant; every other field keeps its default until the caller assigns it.
    /// </summary>
    public static MessageData Create(TenantDescriptor tenantDescriptor)
    {
        return new MessageData
        {
            _tenantDescriptor = tenantDescriptor
        };
    }

    /// <summary>
    /// Copies the header fields and tenant from the message. Id and SerializedPayload are left at 0
    /// and null for the caller to fill in.
    /// </summary>
    public static MessageData Create(IMessage message)
    {
        return new MessageData
        {
            SenderModule = message.SenderModule,
            CreatedAt = message.CreatedAt,
            EventType = message.EventType,
            _tenantDescriptor = message.Tenant
        };
    }

    /// <summary>
    /// Returns the payload, which is null until it is assigned.
    /// </summary>
    public override string ToString() => SerializedPayload;
}
