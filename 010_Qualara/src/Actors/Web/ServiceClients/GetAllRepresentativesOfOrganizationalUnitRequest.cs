/*
 * Request model whose only member, PropertiesToLoad, is required and must be set in the object
 * initializer.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetAllRepresentativesOfOrganizationalUnitRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required ActorProperties PropertiesToLoad { get; set; }
    }
}
