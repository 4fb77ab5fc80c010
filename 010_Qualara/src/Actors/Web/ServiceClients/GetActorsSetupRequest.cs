/*
 * Request model with one optional OrganizationalUnitId that may be left unset when an instance is
 * constructed.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsSetupRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
    }
}
