using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// How FillFinancialAccountBudgetCommand fills a budget: FinancialAccountBudgetFillBySpecificAmountStrategy or
/// FinancialAccountBudgetFillByPreviousPeriodAmountsStrategy.
/// </summary>
public interface IFinancialAccountBudgetFillStrategy : IPolymorphicModel
{
}
