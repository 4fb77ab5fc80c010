/*
 * Asks for the unsettled amount of the actor with ActorId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetActorUnsettledAmountRequest : IRequest
    {
        public required int ActorId { get; set; }
    }
}
