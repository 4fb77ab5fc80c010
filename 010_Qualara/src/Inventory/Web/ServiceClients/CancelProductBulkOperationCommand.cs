/*
 * Command identifying a product bulk operation by its required id; its result is a
 * CancelBulkOperationResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Inventory.Web.ServiceClients;

public class CancelProductBulkOperationCommand : ICommandWithResult<CancelBulkOperationResult>
{
    public required int OperationId { get; set; }
}
