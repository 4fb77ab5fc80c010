/*
 * Request model holding only a required OrganizationalUnitId that must be supplied at
 * construction.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorGroupInfosRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int OrganizationalUnitId { get; set; }
    }
}
