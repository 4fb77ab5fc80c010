/*
 * Command carrying the required sales order id, which object initializers must set.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RepairSalesOrderAccountingDataCommand : ICommand
{
    public required int SalesOrderId { get; set; }
}
