/*
 * One row of the accounts-with-sums listing that AllAccountsWithSumsModel collects. It holds an
 * account's identity, kind, VAT type and closing account, its balance data and previous balance
 * data, and a nullable ratio percentage. UsePageBreak is a per-row flag.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AccountWithSum {
    public AccountKind AccountKind { get; set; }
    public AccountBalanceData BalanceData { get; set; }
    public FinancialAccount ClosingAccount { get; set; }
    public string Description { get; set; }
    public string DisplayName { get; set; }
    public int Id { get; set; }
    public int Number { get; set; }
    public decimal? PreviousAmountRatioPercentage { get; set; }
    public AccountBalanceData PreviousBalanceData { get; set; }
    public bool UsePageBreak { get; set; }
    public VatType VatType { get; set; }
}
