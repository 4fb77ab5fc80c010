/*
 * Request model for one actor by its required Id; OrganizationalUnitId and PropertiesToLoad are
 * both optional and may be left unset.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int Id { get; set; }
        
        public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
        
        public Qualara.Core.Contract.Api.Optional<ActorProperties> PropertiesToLoad { get; set; }
    }
}
