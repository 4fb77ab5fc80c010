/*
 * Fill strategy based on previous period amounts, with an optional percentage increment that may
 * be left unset.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialAccountBudgetFillByPreviousPeriodAmountsStrategy : IFinancialAccountBudgetFillStrategy
{
    public Optional<decimal> IncrementInPercent { get; set; }
}
