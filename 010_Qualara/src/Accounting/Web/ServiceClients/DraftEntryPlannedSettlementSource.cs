/*
 * Input form of a planned settlement: just the amount and the target entry id.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class DraftEntryPlannedSettlementSource
{
    public decimal Amount { get; set; }

    public int EntryId { get; set; }
}
