/*
 * Link between a match and a draft entry. It stores each as both an object and an integer id, plus
 * audit info.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("ImportAccountingDraftEntriesMatchToDraftEntry Id={Id}")]
public class ImportAccountingDraftEntriesMatchToDraftEntry
{
    public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }
    /// <summary>
    /// DraftEntry and DraftEntryId are separate auto-properties, as are Match and MatchId, so
    /// changing one does not update its partner.
    /// </summary>
    public DraftEntry DraftEntry { get; set; }
    public int DraftEntryId { get; set; }
    public int Id { get; set; }
    public ImportAccountingDraftEntriesMatch Match { get; set; }
    public int MatchId { get; set; }
    public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
}
