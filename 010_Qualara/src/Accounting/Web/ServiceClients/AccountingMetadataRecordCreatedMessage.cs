/*
 * Message announcing that an accounting metadata record was created. It carries the same envelope
 * fields as AppendixActorSettledAmountChangedMessage (creation time, event type, sender module,
 * serialized id and tenant), plus the full record, which is required.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;

namespace Qualara.Accounting.Web.ServiceClients;
public class AccountingMetadataRecordCreatedMessage: IMessage {
    public DateTimeOffset CreatedAt { get; set; }
    public string EventType { get; set; }
    public required AccountingMetadataRecord MetadataRecord { get; set; }
    public string SenderModule { get; set; }
    public int SerializedMessageId { get; set; }
    public TenantDescriptor Tenant { get; set; }
}
