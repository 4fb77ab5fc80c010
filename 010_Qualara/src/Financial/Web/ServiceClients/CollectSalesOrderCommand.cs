/*
 * Command naming, by a required id, the sales order to collect.
 */
using Qualara.Core.Contract.Api.Commands;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CollectSalesOrderCommand :  ICommand
    {

        public required int SalesOrderId { get; set; }
    }
}
