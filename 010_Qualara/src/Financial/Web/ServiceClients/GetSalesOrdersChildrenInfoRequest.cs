/*
 * Request carrying a required list of sales order ids for children info.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrdersChildrenInfoRequest : IRequest
{
    public required IList<int> SalesOrderIds { get; set; }
}
