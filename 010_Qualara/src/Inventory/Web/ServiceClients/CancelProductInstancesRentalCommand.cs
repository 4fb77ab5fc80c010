/*
 * Batch command holding a list of rental cancellations, which must be assigned when the object is
 * created.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class CancelProductInstancesRentalCommand
    : ICommand
{
    public required IList<ProductInstanceRentalCancellation> Cancellations { get; set; }
}
