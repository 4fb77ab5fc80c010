/*
 * Fetches the pending booking requisition for the stock draft given by the required DraftId.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetPendingStockDraftBookingRequisitionRequest : IRequest
    {
        public required int DraftId { get; set; }
    }
}
