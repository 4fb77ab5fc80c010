/*
 * Request for one issue attachment by its required AttachmentId.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetIssueAttachmentRequest : IRequest
    {
        public required int AttachmentId { get; set; }
    }
}
