using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Command to start converting the sales order given by SalesOrderId into the required
/// ConvertTarget.
/// </summary>
public class StartConvertSalesOrderCommand : ICommand
{
    public required SalesOrderConvertTargetModel ConvertTarget { get; set; }
    public required int SalesOrderId { get; set; }
}
