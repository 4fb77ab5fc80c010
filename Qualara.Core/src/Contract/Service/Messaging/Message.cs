/*
 * Base class for messages, plus two test subclasses that each add an integer Index.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;

namespace Qualara.Core.Contract.Service.Messaging
    ;

public class Message : IMessage
{
    public int SerializedMessageId { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public string SenderModule { get; set; }
    /// <summary>
    /// Computed from the runtime type on every read, so an instance of TestMessage reports
    /// "TestMessage" even when it is held as a Message.
    /// </summary>
    public string EventType => GetType().Name;
    public TenantDescriptor Tenant { get; set; }
}

public class TestMessage : Message
{
    public int Index { get; set; }
}

public class TestGwMessage : Message
{
    public int Index { get; set; }
}
