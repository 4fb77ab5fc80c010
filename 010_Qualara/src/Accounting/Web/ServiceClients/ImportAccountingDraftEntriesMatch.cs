/*
 * Match record linking import draft entries to matched draft entries and matched financial
 * entries, with created and updated audit info. The constructor starts all three lists empty, so
 * callers can add to them without null checks.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// The debugger shows the Id value, so Id 12 appears as "ImportAccountingDraftEntriesMatch Id=12".
/// </summary>
[DebuggerDisplay("ImportAccountingDraftEntriesMatch Id={Id}")]
public class ImportAccountingDraftEntriesMatch
{
    public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }
    public IList<ImportAccountingDraftEntryToMatch> DraftEntries { get; set; }
    public int Id { get; set; }
    public IList<ImportAccountingDraftEntriesMatchToDraftEntry> MatchedDraftEntries { get; set; }
    public IList<ImportAccountingDraftEntriesMatchToFinancialEntry> MatchedFinancialEntries { get; set; }
    public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }

    /// <summary>
    /// Each list gets its own instance, so adding to one never affects another. The setters can
    /// still replace them.
    /// </summary>
    public ImportAccountingDraftEntriesMatch()
    {
        DraftEntries = new List<ImportAccountingDraftEntryToMatch>();
        MatchedDraftEntries = new List<ImportAccountingDraftEntriesMatchToDraftEntry>();
        MatchedFinancialEntries = new List<ImportAccountingDraftEntriesMatchToFinancialEntry>();
    }
}
