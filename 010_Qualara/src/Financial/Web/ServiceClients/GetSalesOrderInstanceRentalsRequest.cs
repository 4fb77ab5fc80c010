/*
 * Request for the instance rentals of one sales order, given a required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSalesOrderInstanceRentalsRequest : IRequest
    {
        public required int SalesOrderId { get; set; }
    }
}
