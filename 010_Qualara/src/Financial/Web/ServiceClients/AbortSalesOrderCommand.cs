/*
 * Same shape as AbortConvertSalesOrderCommand: one required sales order id under ICommand and
 * IRequest.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AbortSalesOrderCommand : ICommand, IRequest
    {
        public required int SalesOrderId { get; set; }
    }
}
