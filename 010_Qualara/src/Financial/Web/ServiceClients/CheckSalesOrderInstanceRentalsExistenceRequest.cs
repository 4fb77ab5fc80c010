/*
 * Request whose only member is a required SalesOrderId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckSalesOrderInstanceRentalsExistenceRequest : IRequest
    {
        public required int SalesOrderId { get; set; }
    }
}
