/*
 * Groups a journal's contra accounts, voucher number range and entry type restriction.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicJournalSettings
{
    public EconomicContraAccounts? ContraAccounts { get; set; }
    public EconomicJournalVoucherNumbers? VoucherNumbers { get; set; }
    public EntryTypeRestrictedTo? EntryTypeRestrictedTo { get; set; }
}
