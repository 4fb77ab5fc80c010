/*
 * Command identifying a bulk product-location operation by its required OperationId.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class CancelProductLocationBulkOperationCommand
    : ICommand
{
    public required int OperationId { get; set; }
}
