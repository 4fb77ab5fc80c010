/*
 * Command naming, by a required id, the sales order whose convert completes.
 */
using Qualara.Core.Contract.Api.Commands;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CompleteConvertSalesOrderCommand :  ICommand
    {

        public required int SalesOrderId { get; set; }
    }
}
