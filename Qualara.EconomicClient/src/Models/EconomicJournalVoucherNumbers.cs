/*
 * Holds a journal's voucher number bounds; either may be null.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicJournalVoucherNumbers
{
    public int? MaximumVoucherNumber { get; set; }

    public int? MinimumVoucherNumber { get; set; }
}
