/*
 * Asks for the agent instance list items within one organizational unit.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetAgentInstanceListItemsRequest : IRequest
    {
        public required int OrganizationalUnitId { get; set; }
    }
}
