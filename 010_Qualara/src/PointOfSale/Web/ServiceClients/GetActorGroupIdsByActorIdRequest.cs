using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// GetActorGroupIdsByActorIdRequest looks up groups for one actor, optionally narrowed by unit.
    /// </summary>
    public class GetActorGroupIdsByActorIdRequest : IRequest
    {
        public required int ActorId { get; set; }

        /// <summary>
        /// Used to find actor groups for organizational unit parents.
        /// </summary>
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
