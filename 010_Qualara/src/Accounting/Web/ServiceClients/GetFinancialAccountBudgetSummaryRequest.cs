/*
 * Request keyed by three required values: a financial account number, an organizational unit id
 * and a date.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetFinancialAccountBudgetSummaryRequest : IRequest
{
    public required int FinancialAccountNumber { get; set; }
    public required int OrganizationalUnitId { get; set; }
    public required DateTimeOffset Date { get; set; }
}
