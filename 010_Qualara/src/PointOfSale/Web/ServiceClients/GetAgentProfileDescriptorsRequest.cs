/*
 * Request for agent profile descriptors that carries no fields at all.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetAgentProfileDescriptorsRequest : IRequest
    {
    }
}
