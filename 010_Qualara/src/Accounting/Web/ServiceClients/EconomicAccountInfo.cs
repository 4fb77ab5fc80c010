/*
 * Describes an Economic account by number and name, with flags for blocked direct entries and
 * financial account status.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class EconomicAccountInfo
{
    public int AccountNumber { get; set; }
    public bool BlockDirectEntries { get; set; }
    public bool IsFinancialAccount { get; set; }
    public string Name { get; set; }
}
