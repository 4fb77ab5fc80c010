/*
 * Purposes a financial account can serve, with Other catching anything else.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum FinancialAccountPurposeKind
    {
        Asset = 1,
        Liability,
        Equity,
        Stock,
        Sale,
        Cogs,
        Expense,
        Other
    }
}
