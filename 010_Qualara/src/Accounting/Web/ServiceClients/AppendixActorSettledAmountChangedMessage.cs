/*
 * Message reporting a changed settled amount for one actor on one appendix. It carries the actor
 * amount and settled amount as decimals, the appendix number, organizational unit, user, draft
 * source flow, and source type and identifier. It also has the envelope fields for creation time,
 * event type, sender module, serialized id and tenant. AppendixSettlementState holds the same two
 * amounts.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;

namespace Qualara.Accounting.Web.ServiceClients;
public class AppendixActorSettledAmountChangedMessage: IMessage {
    public decimal ActorAmount { get; set; }
    public int ActorId { get; set; }
    public int AppendixNo { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public int DraftSourceFlowId { get; set; }
    public string EventType { get; set; }
    public int OrganizationalUnitId { get; set; }
    public string SenderModule { get; set; }
    public int SerializedMessageId { get; set; }
    public decimal SettledAmount { get; set; }
    public string SourceIdentifier { get; set; }
    public string SourceType { get; set; }
    public TenantDescriptor Tenant { get; set; }
    public int UserId { get; set; }
}
