/*
 * Command contract holding only a sales order id, typed as both ICommand and IRequest.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AbortConvertSalesOrderCommand : ICommand, IRequest
    {
        public required int SalesOrderId { get; set; }
    }
}
