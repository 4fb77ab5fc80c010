/*
 * Planned settlement addressed by draft entry id, with all three values required.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class DraftPlannedSettlement
{
    public required decimal Amount { get; set; }

    public required int DraftEntryId { get; set; }

    public required int EntryId { get; set; }
}
