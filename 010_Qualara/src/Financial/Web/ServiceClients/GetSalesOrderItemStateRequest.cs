/*
 * Request for one sales order item state by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSalesOrderItemStateRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
