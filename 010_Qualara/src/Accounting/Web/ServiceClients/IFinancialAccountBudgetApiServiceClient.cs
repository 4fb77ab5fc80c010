/*
 * Defines the synchronous account budget client. It has fill and entry-update commands plus
 * summary and view requests, each returning a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IFinancialAccountBudgetApiServiceClient
{
    /// <summary>
    /// Filling returns a dedicated FillFinancialAccountBudgetResult, unlike the entry update, which
    /// returns Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<FillFinancialAccountBudgetResult> FillFinancialAccountBudget( FillFinancialAccountBudgetCommand command );

    [MustUseReturnValue]
    Response<GetResult<FinancialAccountBudgetSummary>>
        GetFinancialAccountBudgetSummary( GetFinancialAccountBudgetSummaryRequest request );

    [MustUseReturnValue]
    Response<GetResult<FinancialAccountBudgetView>> GetFinancialAccountBudgetView(
        GetFinancialAccountBudgetViewRequest request );

    [MustUseReturnValue]
    Response<Unit> UpdateFinancialAccountBudgetEntry( UpdateFinancialAccountBudgetEntryCommand command );
}
