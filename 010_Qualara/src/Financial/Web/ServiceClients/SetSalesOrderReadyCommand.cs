/*
 * Command asking that the sales order picked by the required SalesOrderId be marked ready.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SetSalesOrderReadyCommand : ICommand
{
    public required int SalesOrderId { get; set; }
}
