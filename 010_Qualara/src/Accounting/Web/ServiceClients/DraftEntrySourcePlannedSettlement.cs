/*
 * Planned settlement inside a DraftEntrySource: the amount and target entry id, plus its own Id,
 * which the debugger shows.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("DraftEntrySourcePlannedSettlement " + nameof(Id) + "={" + nameof(Id) + "}")]
public class DraftEntrySourcePlannedSettlement
{
    public decimal Amount { get; set; }

    public int EntryId { get; set; }

    public int Id { get; set; }
}
