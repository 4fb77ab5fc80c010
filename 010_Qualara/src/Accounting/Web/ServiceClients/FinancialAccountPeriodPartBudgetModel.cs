/*
 * Budget amount for a single financial period part.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialAccountPeriodPartBudgetModel
{
    public decimal Amount { get; set; }
    public FinancialPeriodPart FinancialPeriodPart { get; set; }
}
