/*
 * Message reporting that processing of a draft source flow failed, carrying the flow id, tenant
 * data and an error text alongside the common IMessage fields.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Accounting.Web.ServiceClients;

public class DraftSourceFlowProcessingFailedMessage : IMessage
{
    public DateTimeOffset CreatedAt { get; set; }
    /// <summary>
    /// ErrorInfo has no default, so it stays null unless the sender sets it.
    /// </summary>
    public string ErrorInfo { get; set; }
    public string? EventType { get; set; }
    public int FlowId { get; set; }
    public string? SenderModule { get; set; }
    public int SerializedMessageId { get; set; }
    public TenantDescriptor? Tenant { get; set; }
    public TenantDescriptor? TenantDescriptor { get; set; }
}
