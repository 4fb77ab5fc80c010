/*
 * Fetches draft entries for a booking requisition given by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDraftEntriesBookingRequisitionRequest : IRequest
    {
        public required int RequisitionId { get; set; }
    }
}
