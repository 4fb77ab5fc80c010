/*
 * Accounting metadata record with its identity, display and system names, audit info and one flag
 * each for BCMicrosoftCloud, Economic and InventioIt integration support. AccountGroup,
 * AccountingNumberSeries and Appendix point to a record through their MetadataRecordId, while
 * other models here embed the record whole.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;
[DebuggerDisplay("AccountingMetadataRecord Id={Id} SystemName={SystemName}")]
public class AccountingMetadataRecord {
    public ModificationInfo CreatedInfo { get; set; }
    public string DisplayName { get; set; }
    public int Id { get; set; }
    public bool IsBCMicrosoftCloudIntegrationSupported { get; set; }
    public bool IsEconomicIntegrationSupported { get; set; }
    public bool IsInventioItIntegrationSupported { get; set; }
    public string SystemName { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}
