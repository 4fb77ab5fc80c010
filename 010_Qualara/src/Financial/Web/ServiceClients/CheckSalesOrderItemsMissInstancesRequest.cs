/*
 * Request with a single required SalesOrderId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckSalesOrderItemsMissInstancesRequest : IRequest
    {
        public required int SalesOrderId { get; set; }
    }
}
