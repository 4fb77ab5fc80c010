/*
 * Asks for the agent profile list items belonging to one agent instance.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetAgentProfileListItemsRequest : IRequest
    {
        public required int AgentInstanceId { get; set; }
    }
}
