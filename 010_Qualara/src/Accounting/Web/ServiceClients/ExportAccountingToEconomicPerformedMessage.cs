/*
 * Message sent after accounting was exported to Economic, naming the metadata record, the affected
 * appendix numbers and the metadata's organizational units, alongside the common IMessage fields.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Accounting.Web.ServiceClients;

public class ExportAccountingToEconomicPerformedMessage : IMessage
{
    public ExportAccountingToEconomicPerformedMessage()
    {
        AffectedAppendixNumbers = new List<int>();
        MetadataOrganizationalUnitIds = new List<int>();
    }
    public int AccountingMetadataRecordId { get; set; }
    public IList<int> AffectedAppendixNumbers { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public string? EventType { get; set; }
    public IList<int> MetadataOrganizationalUnitIds { get; set; }
    public string? SenderModule { get; set; }
    public int SerializedMessageId { get; set; }
    public TenantDescriptor? Tenant { get; set; }
}
