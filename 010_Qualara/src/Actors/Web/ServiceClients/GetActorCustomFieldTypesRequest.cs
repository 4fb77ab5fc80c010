/*
 * Request model with no members, so an instance carries nothing beyond its type.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorCustomFieldTypesRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        // No values needed
    }
}
