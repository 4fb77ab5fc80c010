/*
 * Request to delete a task from a sales order, giving both ids, returning a
 * DeleteSalesOrderTaskResult.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients;

public partial class DeleteSalesOrderTaskCommand : ICommandWithResult<DeleteSalesOrderTaskResult>
{
    public required int SalesOrderId { get; set; }

    public required int TaskId { get; set; }
}
