/*
 * Request for an attachment stream, keyed by the required AttachmentId.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetAttachmentStreamRequest : IRequest
    {
        public required int AttachmentId { get; set; }
    }
}
