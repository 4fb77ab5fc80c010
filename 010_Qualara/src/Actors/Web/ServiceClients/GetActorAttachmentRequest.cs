/*
 * Request for one actor attachment by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorAttachmentRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
