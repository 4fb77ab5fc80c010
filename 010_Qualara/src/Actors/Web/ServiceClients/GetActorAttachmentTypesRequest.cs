/*
 * Request for actor attachment types, and it carries no parameters.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorAttachmentTypesRequest : IRequest
    {
    }
}
