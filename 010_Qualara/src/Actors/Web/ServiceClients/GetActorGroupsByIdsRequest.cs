/*
 * Request model for loading actor groups by id: all three members are optional, so an instance
 * with none of them set can still be constructed.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorGroupsByIdsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> Ids { get; set; }
        /// <summary>
        /// IdsToExclude is a separate IList&lt;int&gt; from Ids, so each can be set on its own.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> IdsToExclude { get; set; }
        public Qualara.Core.Contract.Api.Optional<ActorGroupProperties> PropertiesToLoad { get; set; }
    }
}
