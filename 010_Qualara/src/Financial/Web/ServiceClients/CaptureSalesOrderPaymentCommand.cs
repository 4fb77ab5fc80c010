/*
 * Command naming, by a required id, the sales order whose payment is to be captured.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class CaptureSalesOrderPaymentCommand : ICommand
{
    public required int SalesOrderId { get; set; }
}
