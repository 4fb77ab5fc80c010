/*
 * Fetches the draft validation result for one requisition, given by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDraftValidationResultByRequisitionRequest : IRequest
    {
        public required int RequisitionId { get; set; }
    }
}
