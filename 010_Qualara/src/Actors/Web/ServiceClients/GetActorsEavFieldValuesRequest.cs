/*
 * Request model for EAV field values across actors: both the actor id list and the field system
 * name list are required.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsEavFieldValuesRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.IList<int> ActorIds { get; set; }
        public required System.Collections.Generic.IList<string> EavFieldSystemNames { get; set; }
    }
}
