/*
 * Request holding one required integer SalesOrderId; it has no Optional members.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoicesBySalesOrderRequest : IRequest
    {
        public required int SalesOrderId { get; set; }
    }
}
