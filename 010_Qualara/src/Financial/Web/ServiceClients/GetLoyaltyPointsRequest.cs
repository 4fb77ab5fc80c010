/*
 * Request that names the customer actor whose loyalty points are asked for.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetLoyaltyPointsRequest : IRequest
{
    public required int CustomerActorId { get; set; }
}
