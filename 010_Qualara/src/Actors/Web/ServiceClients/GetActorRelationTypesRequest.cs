/*
 * Request model for relation types, with the same two optional id lists, Ids and IdsToExclude, as
 * the relation roles request.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorRelationTypesRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> Ids { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> IdsToExclude { get; set; }
    }
}
