/*
 * Request model for actors by identifier strings with one RoleSystemName; Identifiers and
 * RoleSystemName are required, but PropertiesToLoad is a plain property without the required
 * modifier.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsByIdentifiersRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.IList<string> Identifiers { get; set; }
        public ActorProperties PropertiesToLoad { get; set; }
        public required string RoleSystemName { get; set; }
    }
}
