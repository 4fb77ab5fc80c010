/*
 * Request whose only member is an Optional requisition id, so a valid instance can be built with
 * no values set.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetFinancialStockConsumptionAdjustmentsRequisitionSummaryRequest : IRequest
    {
        public Optional<int> FromRequisitionId { get; set; }
    }
}
