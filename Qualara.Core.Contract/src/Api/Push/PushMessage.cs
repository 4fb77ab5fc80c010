/*
 * Push message with a type, a data payload, a unique id and a sent time. Create assigns a fresh
 * Guid id, and SentAt stays at its default until SetSentAt is called. The protected constructor
 * marked JsonConstructor is the one Newtonsoft.Json uses when reading JSON.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Api.Push;

[PublicModel]
public class PushMessage
{
    [JsonConstructor]
    protected PushMessage()
    {
    }

    public static PushMessage Create(string messageType, string messageData) =>
        new()
        {
            MessageType = messageType,
            MessageData = messageData,
            Id = Guid.NewGuid()
        };

    public string MessageType { get; private set; }

    public string MessageData { get; private set; }

    public Guid Id { get; private set; }

    /// <summary>
    /// Only for documentation
    /// </summary>
    public DateTimeOffset SentAt { get; private set; }

    public void SetSentAt(DateTimeOffset date) => SentAt = date;
}
