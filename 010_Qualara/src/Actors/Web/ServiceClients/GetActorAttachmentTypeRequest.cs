/*
 * Request for one actor attachment type by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorAttachmentTypeRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
