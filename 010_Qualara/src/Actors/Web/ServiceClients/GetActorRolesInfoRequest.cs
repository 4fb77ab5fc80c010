/*
 * Request model whose only member, Ids, is a required IList<int> that must be assigned when the
 * object is created.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorRolesInfoRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.IList<int> Ids { get; set; }
    }
}
