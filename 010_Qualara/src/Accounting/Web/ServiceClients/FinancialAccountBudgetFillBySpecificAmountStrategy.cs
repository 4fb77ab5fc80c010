/*
 * Fill strategy that supplies one specific decimal amount for the budget.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialAccountBudgetFillBySpecificAmountStrategy: IFinancialAccountBudgetFillStrategy
{
    public decimal SpecificAmount { get; set; }
}
