/*
 * Request model for a set of actors: PropertiesToLoad is required, while Ids, IncludeArchived and
 * RoleSystemName are optional.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> Ids { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> IncludeArchived { get; set; }
        public required ActorProperties PropertiesToLoad { get; set; }
        /// <summary>
        /// A single role system name, unlike the role name lists in other requests.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> RoleSystemName { get; set; }
    }
}
