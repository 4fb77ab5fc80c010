/*
 * Common shape of a message, generated for the C# client only: the creation time, the sending
 * module, the event type and the tenant.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.System.Tenant;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Api.Messaging;

[PublicModel(ApiClient = ApiClient.CSharp, DeclareAsImplementedInterface = BooleanOption.True)]
public interface IMessage : IPolymorphicModel
{
    /// <summary>
    /// Marked JsonIgnore, so Newtonsoft.Json leaves it out of the serialized message.
    /// </summary>
    [JsonIgnore]
    int SerializedMessageId { get; set; }
    
    DateTimeOffset CreatedAt { get; set; }
    string SenderModule { get; set; }

    string EventType { get; }

    TenantDescriptor Tenant { get; set; }
}
