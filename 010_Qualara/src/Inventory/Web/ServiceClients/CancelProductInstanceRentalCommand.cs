/*
 * Command that carries a customer actor, a product instance and a From–To time range, all of which
 * must be set when the object is created.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class CancelProductInstanceRentalCommand
    : ICommand
{
    public required int CustomerActorId { get; set; }
    public required DateTimeOffset From { get; set; }
    public required int InstanceId { get; set; }
    public required DateTimeOffset To { get; set; }
}
