/*
 * Adds task-returning forms of the revenue budget operations to the inherited blocking contract:
 * filling a budget from previous-year amounts or from a specific amount, updating one entry, and
 * reading a month view or a summary. Implementers supply both forms of each.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Budget.Models;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IRevenueBudgetApiServiceAsyncClient : IRevenueBudgetApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> FillRevenueBudgetByPreviousYearAmountsAsync(FillRevenueBudgetByPreviousYearAmountsCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> FillRevenueBudgetBySpecificAmountAsync(FillRevenueBudgetBySpecificAmountCommand command);

    /// <summary>
    /// Both reads return types from the Budget.Models namespace wrapped in GetResult, while the
    /// three commands resolve to Unit.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult<BudgetMonthView>>> GetRevenueBudgetMonthViewAsync(GetRevenueBudgetMonthViewRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<BudgetSummary>>> GetRevenueBudgetSummaryAsync(GetRevenueBudgetSummaryRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateRevenueBudgetEntryAsync(UpdateRevenueBudgetEntryCommand command);
}
