/*
 * Asks for the model used to create an agent profile under one agent instance.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetCreateAgentProfileModelRequest : IRequest
    {
        public required int AgentInstanceId { get; set; }
    }
}
