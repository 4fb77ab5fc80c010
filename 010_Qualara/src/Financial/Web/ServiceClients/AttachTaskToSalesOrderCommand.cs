/*
 * Command carrying a sales order id and a task reference. Both are required, so an object
 * initializer must set them, and it declares Unit as its result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class AttachTaskToSalesOrderCommand : ICommandWithResult<Unit>
{
    public required int SalesOrderId { get; set; }
    public required TaskReferenceSource Task { get; set; }
}
