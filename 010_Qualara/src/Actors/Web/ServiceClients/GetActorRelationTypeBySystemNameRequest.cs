/*
 * Request model identifying one relation type by a required SystemName string instead of an id.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorRelationTypeBySystemNameRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required string SystemName { get; set; }
    }
}
