/*
 * Command to fill the budget of one financial account for a financial period and organizational
 * unit using a required fill strategy; it is answered with FillFinancialAccountBudgetResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class FillFinancialAccountBudgetCommand : ICommandWithResult<FillFinancialAccountBudgetResult>
{
    /// <summary>
    /// Accepts any IFinancialAccountBudgetFillStrategy, such as the previous period amounts
    /// strategy or the specific amount strategy.
    /// </summary>
    public required IFinancialAccountBudgetFillStrategy FillStrategy { get; set; }
    public required int FinancialAccountNumber { get; set; }
    public required int FinancialPeriodId { get; set; }
    public required int OrganizationalUnitId { get; set; }
}
