/*
 * Command naming a sales order quote and a task by id; an initializer must set both.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class AttachTaskToSalesOrderQuoteCommand : ICommand
{
    public required int SalesOrderQuoteId { get; set; }
    public required int TaskId { get; set; }
}
