/*
 * Budget view of one financial account in an organizational unit, with the current, previous and
 * next financial periods, plus the budget amounts and the previous period's actual amounts, both
 * as period budget models.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialAccountBudgetView
{
    public FinancialAccountPeriodBudgetModel BudgetAmountsModel { get; set; }
    public FinancialAccount FinancialAccount { get; set; }
    public FinancialPeriod FinancialPeriod { get; set; }
    public FinancialPeriod NextFinancialPeriod { get; set; }
    public int OrganizationalUnitId { get; set; }
    public FinancialPeriod PreviousFinancialPeriod { get; set; }
    public FinancialAccountPeriodBudgetModel PreviousPeriodActualAmountsModel { get; set; }
}
