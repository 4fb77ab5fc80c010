/*
 * Command to attach several sales orders to one sale. Alongside the sale id it carries the cash
 * register, the agent profile and the operator context.
 */
using System.Collections;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddSalesOrdersToSaleCommand : Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required int AgentProfileId { get; set; }
        public required int CashRegisterId { get; set; }
        public required int OperatorId { get; set; }
        public required string OperatorName { get; set; }
        public required int SaleId { get; set; }
        public required IList<int> SalesOrderIds { get; set; }
    }
}
