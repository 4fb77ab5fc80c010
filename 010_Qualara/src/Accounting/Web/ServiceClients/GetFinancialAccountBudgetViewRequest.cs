/*
 * Same keys as the budget summary request, except that a required financial period id replaces the
 * date; all three must be set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetFinancialAccountBudgetViewRequest : IRequest
{
    public required int FinancialAccountNumber { get; set; }
    public required int OrganizationalUnitId { get; set; }
    public required int FinancialPeriodId { get; set; }
}
