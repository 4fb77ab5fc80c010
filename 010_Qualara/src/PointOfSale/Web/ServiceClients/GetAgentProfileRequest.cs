/*
 * Asks for one agent profile by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetAgentProfileRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
