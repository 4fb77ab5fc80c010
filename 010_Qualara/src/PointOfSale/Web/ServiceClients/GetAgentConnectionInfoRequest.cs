/*
 * Looks up agent connection info by agent profile, connection Id and DecviceId; all three are
 * required.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetAgentConnectionInfoRequest : IRequest
    {
        public required int AgentProfileId { get; set; }
        public required string ConnectionId { get; set; }
        public required string DecviceId { get; set; }
    }
}
