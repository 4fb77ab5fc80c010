/*
 * Asks for the Ids of agent profiles connected to one instance.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetConnectedAgentProfileIdsRequest : IRequest
    {
        public required string InstanceId { get; set; }
    }
}
