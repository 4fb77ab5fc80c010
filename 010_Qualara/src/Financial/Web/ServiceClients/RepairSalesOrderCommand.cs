/*
 * Command with a required sales order id plus a required SalesOrderPartsToRepair value choosing
 * the parts.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RepairSalesOrderCommand : ICommand
{
    public required SalesOrderPartsToRepair PartsToRepair { get; set; }
    public required int SalesOrderId { get; set; }
}
