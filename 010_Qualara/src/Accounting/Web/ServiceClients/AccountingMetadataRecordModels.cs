/*
 * Two views of an accounting metadata record. AccountingMetadataRecordModel wraps the record with
 * Optional export-after-book flags for each integration, Optional financial periods, a
 * multi-record mode flag, organizational unit ids and a nullable root unit.
 * AccountingMetadataRecordWithAccounts pairs the record with its financial and text accounts as
 * read-only lists.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;
public class AccountingMetadataRecordModel {
    public Optional<bool> ExportDraftEntriesToBCMicrosoftCloudAfterBook { get; set; }
    public Optional<bool> ExportDraftEntriesToEconomicAfterBook { get; set; }
    public Optional<bool> ExportDraftEntriesToInventioItAfterBook { get; set; }
    public Optional<List<FinancialPeriod>> FinancialPeriods { get; set; }
    public bool IsMultiRecordMode { get; set; }
    public AccountingMetadataRecord MetadataRecord { get; set; }
    public IList<int> OrganizationalUnitIds { get; set; }
    public int? RootOrganizationalUnitId { get; set; }

    public AccountingMetadataRecordModel() {
        // OrganizationalUnitIds starts as an empty list, not null, while the Optional members keep
        // their default values until assigned.
        OrganizationalUnitIds = new List<int>();
    }
}

public class AccountingMetadataRecordWithAccounts {
    /// <summary>
    /// Financial and text accounts are held in separate read-only lists. This class has no
    /// constructor, so both lists stay null unless they are assigned.
    /// </summary>
    public IReadOnlyList<FinancialAccount> FinancialAccounts { get; set; }
    public int Id { get; set; }
    public AccountingMetadataRecord MetadataRecord { get; set; }
    public IReadOnlyList<TextAccount> TextAccounts { get; set; }
}
