/*
 * Budget amounts of one financial period split into period part models; the list starts empty so
 * parts can be appended directly.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialAccountPeriodBudgetModel
{
    public FinancialAccountPeriodBudgetModel()
    {
        FinancialPeriodPartModels = new List<FinancialAccountPeriodPartBudgetModel>();
    }
    public FinancialPeriod FinancialPeriod { get; set; }
    public IList<FinancialAccountPeriodPartBudgetModel> FinancialPeriodPartModels { get; set; }
}
