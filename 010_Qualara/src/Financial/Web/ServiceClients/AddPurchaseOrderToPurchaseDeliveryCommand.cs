/*
 * Command naming a purchase delivery and a purchase order by their ids, both required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddPurchaseOrderToPurchaseDeliveryCommand : ICommand, IRequest
    {
        public required int PurchaseDeliveryId { get; set; }
        public required int PurchaseOrderId { get; set; }
    }
}
