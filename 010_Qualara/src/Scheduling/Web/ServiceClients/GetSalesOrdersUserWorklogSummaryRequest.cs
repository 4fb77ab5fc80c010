/*
 * Asks for a worklog summary over several sales orders. The user id is Optional and may be left
 * absent.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

public class GetSalesOrdersUserWorklogSummaryRequest : IRequest
{
    public required IList<int> SalesOrderIds { get; set; }

    public Optional<int> UserId { get; set; }
}
