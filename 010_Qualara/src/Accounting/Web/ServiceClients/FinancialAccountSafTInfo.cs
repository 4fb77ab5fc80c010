/*
 * Carries one financial account together with its opening and closing balances, whether it has
 * entries, and an optional standard account number.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialAccountSafTInfo
{
    public FinancialAccount Account { get; set; }
    public decimal ClosingBalance { get; set; }
    public bool HasEntries { get; set; }
    public decimal OpeningBalance { get; set; }
    public int? StandardAccountNumber { get; set; }
}
