/*
 * Asks for the list item of the agent profile with AgentProfileId.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetAgentProfileListItemRequest : IRequest
    {
        public required int AgentProfileId { get; set; }
    }
}
