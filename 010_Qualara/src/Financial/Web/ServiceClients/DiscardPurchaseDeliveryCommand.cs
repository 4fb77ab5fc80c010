/*
 * Request to discard one purchase delivery, identified only by its id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscardPurchaseDeliveryCommand : ICommand
{
    public required int PurchaseDeliveryId { get; set; }
}
