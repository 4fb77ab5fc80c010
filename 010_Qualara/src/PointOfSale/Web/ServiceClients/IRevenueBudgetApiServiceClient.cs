/*
 * Declares the blocking revenue budget contract, with every member marked MustUseReturnValue and
 * returning a Response; the two fill commands and the entry update carry Unit, while the month
 * view and summary reads wrap Budget.Models types in GetResult.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Budget.Models;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IRevenueBudgetApiServiceClient
{
    /// <summary>
    /// The two fill methods differ only in their command type, and both yield Response&lt;Unit&gt;.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> FillRevenueBudgetByPreviousYearAmounts(FillRevenueBudgetByPreviousYearAmountsCommand command);

    [MustUseReturnValue]
    Response<Unit> FillRevenueBudgetBySpecificAmount(FillRevenueBudgetBySpecificAmountCommand command);

    [MustUseReturnValue]
    Response<GetResult<BudgetMonthView>> GetRevenueBudgetMonthView(GetRevenueBudgetMonthViewRequest request);

    [MustUseReturnValue]
    Response<GetResult<BudgetSummary>> GetRevenueBudgetSummary(GetRevenueBudgetSummaryRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateRevenueBudgetEntry(UpdateRevenueBudgetEntryCommand command);
}
