/*
 * Asks for the list item of one agent instance by its Id.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetAgentInstanceListItemRequest : IRequest
    {
        public required int AgentInstanceId { get; set; }
    }
}
