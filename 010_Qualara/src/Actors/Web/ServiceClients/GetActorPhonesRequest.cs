/*
 * Request model for the phone numbers of several actors, given as a required int array, with
 * optional OuId and PhoneKind.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorPhonesRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int[] ActorIds { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> OuId { get; set; }
        public Qualara.Core.Contract.Api.Optional<PhoneKind> PhoneKind { get; set; }
    }
}
