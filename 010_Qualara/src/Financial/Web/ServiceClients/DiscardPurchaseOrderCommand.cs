/*
 * Request to discard one purchase order, identified only by its id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscardPurchaseOrderCommand : ICommand
{
    public required int PurchaseOrderId { get; set; }
}
