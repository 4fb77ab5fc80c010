/*
 * Mutable model of an import accounting draft. It holds column names for amount, description and
 * financial date, a mode, defaults, audit info, its metadata record and its entries. The
 * constructor starts Entries as an empty list, and no property is required.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// The debugger shows the Id value, so Id 7 appears as "ImportAccountingDraft Id=7".
/// </summary>
[DebuggerDisplay("ImportAccountingDraft Id={Id}")]
public class ImportAccountingDraft
{
    public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }
    public int? AccountNumber { get; set; }
    public string AmountColumnName { get; set; }
    public int? DefaultAccountingDraftId { get; set; }
    public int? DefaultThresholdInDays { get; set; }
    public string Description { get; set; }
    public string DescriptionColumnName { get; set; }
    public string DisplayName { get; set; }
    public IList<ImportAccountingDraftEntry> Entries { get; set; }
    public string FinancialDateColumnName { get; set; }
    public int Id { get; set; }
    public DateTimeOffset? IgnoreEntriesBeforeDate { get; set; }
    /// <summary>
    /// MetadataRecord and MetadataRecordId are independent auto-properties, so setting one does not
    /// update the other. Keep them consistent by hand.
    /// </summary>
    public AccountingMetadataRecord MetadataRecord { get; set; }
    public int MetadataRecordId { get; set; }
    public ImportAccountingDraftMode Mode { get; set; }
    public bool ShouldShowMatchedByDefault { get; set; }
    public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }

    public ImportAccountingDraft()
    {
        Entries = new List<ImportAccountingDraftEntry>();
    }
}
