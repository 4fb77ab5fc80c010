/*
 * Request that carries a required customer id and a required list of items, plus customer actor
 * group ids that may be left out.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetEstimatedLoyaltyPointsRequest : IRequest
    {
        /// <summary>
        /// Wrapped in Optional, unlike the two required members below.
        /// </summary>
        public Optional<List<int>> CustomerActorGroupIds { get; set; }
        public required int CustomerId { get; set; }
        public required List<EstimatedLoyaltyPointsRequestItem> Items { get; set; }
    }
}
