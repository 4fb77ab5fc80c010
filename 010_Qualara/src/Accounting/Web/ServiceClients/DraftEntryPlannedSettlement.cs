/*
 * Links a draft entry, both as an object and as DraftEntryId, to the entry named by EntryId, with
 * the amount planned to settle.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("DraftEntryPlannedSettlement " + nameof(Id) + "={" + nameof(Id) + "}")]
public class DraftEntryPlannedSettlement
{
    public decimal Amount { get; set; }

    public DraftEntry DraftEntry { get; set; }

    public int DraftEntryId { get; set; }

    public int EntryId { get; set; }

    public int Id { get; set; }
}
