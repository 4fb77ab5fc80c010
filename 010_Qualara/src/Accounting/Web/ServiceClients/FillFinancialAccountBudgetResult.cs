/*
 * Outcome of filling a budget as a success flag and a result code.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class FillFinancialAccountBudgetResult
{
    public bool IsSuccess { get; set; }
    public FillFinancialAccountBudgetResultCode ResultCode { get; set; }
}
