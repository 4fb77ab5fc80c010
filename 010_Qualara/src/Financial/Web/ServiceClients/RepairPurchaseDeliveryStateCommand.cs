/*
 * Command carrying the required purchase delivery id, which object initializers must set.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RepairPurchaseDeliveryStateCommand : ICommand
{
    public required int PurchaseDeliveryId { get; set; }
}
