/*
 * Request model whose only member is a required read-only list of ActorIds for the email lookup.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsEmailsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.IReadOnlyList<int> ActorIds { get; set; }
    }
}
