/*
 * Request for the customer subscriptions of one sales order, given a required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSalesOrderCustomerSubscriptionsRequest : IRequest
    { 
        public required int SalesOrderId { get; set; }
    }
}
