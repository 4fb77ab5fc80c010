/*
 * Declares the Task-returning client for account budgets and inherits the synchronous one. It adds
 * async forms of fill, summary, view and entry update with unchanged payload types.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IFinancialAccountBudgetApiServiceAsyncClient : IFinancialAccountBudgetApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<FillFinancialAccountBudgetResult>> FillFinancialAccountBudgetAsync(
        FillFinancialAccountBudgetCommand command );

    [MustUseReturnValue]
    Task<Response<GetResult<FinancialAccountBudgetSummary>>> GetFinancialAccountBudgetSummaryAsync(
        GetFinancialAccountBudgetSummaryRequest request );

    [MustUseReturnValue]
    Task<Response<GetResult<FinancialAccountBudgetView>>> GetFinancialAccountBudgetViewAsync(
        GetFinancialAccountBudgetViewRequest request );

    /// <summary>
    /// Updating one budget entry returns Unit, so no data comes back beyond the response itself.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> UpdateFinancialAccountBudgetEntryAsync(
        UpdateFinancialAccountBudgetEntryCommand command );
}
