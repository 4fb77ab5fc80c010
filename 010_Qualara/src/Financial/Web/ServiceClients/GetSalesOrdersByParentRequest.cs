/*
 * Request keyed by the required id of a parent sales order.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrdersByParentRequest : IRequest
{
    public required int SalesOrderId { get; set; }
}
