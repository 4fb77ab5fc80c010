/*
 * Request model pairing a required ActorId with the required system name of one EAV field.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorEavFieldValueRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int ActorId { get; set; }
        public required string EavFieldSystemName { get; set; }
    }
}
