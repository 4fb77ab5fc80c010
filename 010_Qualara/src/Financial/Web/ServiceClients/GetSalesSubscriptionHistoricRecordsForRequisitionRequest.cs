/*
 * Request for sales subscription historic records tied to one requisition, given by the required
 * RequisitionId.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSalesSubscriptionHistoricRecordsForRequisitionRequest : IRequest, IPolymorphicModel
    {
        public required int RequisitionId { get; set; }
    }
}
