/*
 * Describes an Economic journal by number and name; the voucher number bounds are null when no
 * minimum or maximum is given.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class EconomicJournalInfo
{
    public int JournalNumber { get; set; }
    public int? MaximumVoucherNumber { get; set; }
    public int? MinimumVoucherNumber { get; set; }
    public string Name { get; set; }
}
