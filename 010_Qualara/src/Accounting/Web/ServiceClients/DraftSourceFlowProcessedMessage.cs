/*
 * Message announcing that a draft source flow finished processing, as an IMessage implementation.
 * It carries the flow id, tenant data, the appendix infos and a nullable booking result next to a
 * flag telling whether a book attempt was performed.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Accounting.Web.ServiceClients;

public class DraftSourceFlowProcessedMessage : IMessage
{
    public DraftSourceFlowProcessedMessage()
    {
        // Starts the serial number list empty, so a message built without setting it carries an
        // empty list instead of null, unless a setter assigns null.
        ProductInstanceSerialNumbers = new List<string>();
    }
    public IReadOnlyList<AppendixSourceMessageInfo>? AppendixInfos { get; set; }
    public BookDraftEntriesResult? BookResult { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public string? EventType { get; set; }
    public int FlowId { get; set; }
    public bool IsBookAttemptPerformed { get; set; }
    public IList<string> ProductInstanceSerialNumbers { get; set; }
    public string? SenderModule { get; set; }
    public int SerializedMessageId { get; set; }
    public TenantDescriptor? Tenant { get; set; }
    public TenantDescriptor? TenantDescriptor { get; set; }
}
