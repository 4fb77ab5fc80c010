/*
 * Request contract that names a single task attachment by a required integer id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskAttachmentRequest : IRequest
    {
        public required int AttachmentId { get; set; }
    }
}
