/*
 * Asks for the model of the agent profile identified by AgentProfileId.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetAgentProfileModelRequest : IRequest
    {
        public required int AgentProfileId { get; set; }
    }
}
