/*
 * Plural form of the actor text request: Ids is optional, so an instance may carry no id list at
 * all.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorTextsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> Ids { get; set; }
    }
}
