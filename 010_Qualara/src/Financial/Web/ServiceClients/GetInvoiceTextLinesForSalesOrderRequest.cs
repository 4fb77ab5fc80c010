/*
 * Request that needs two required integers, OrganizationalUnitId and SalesOrderId, both set at
 * construction.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceTextLinesForSalesOrderRequest : IRequest
    {
        public required int OrganizationalUnitId { get; set; }
        public required int SalesOrderId { get; set; }
    }
}
