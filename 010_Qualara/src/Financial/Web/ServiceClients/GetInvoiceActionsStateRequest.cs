/*
 * Request holding one required integer SalesOrderId, which must be set at construction.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceActionsStateRequest : IRequest
    {
        public required int SalesOrderId { get; set; }
    }
}
