/*
 * Synchronous issue client contract and the base of the asynchronous one. Commands create, update
 * and publish issues and delete attachments, and requests fetch an issue, an attachment, a page of
 * issues or an attachment's stream. Unlike the asynchronous contract, it declares no combined
 * create-and-upload attachment method.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IIssueApiServiceClient
    {
        [MustUseReturnValue]
        Response<CreateResult> CreateIssue(CreateIssueCommand command);

        [MustUseReturnValue]
        Response<Unit> DeleteAttachment(DeleteAttachmentCommand command);

        /// <summary>
        /// The stream comes back as an IStreamWithMetadata in the Response.
        /// </summary>
        [MustUseReturnValue]
        Response<IStreamWithMetadata> GetAttachmentStream(GetAttachmentStreamRequest request);

        [MustUseReturnValue]
        Response<GetResult<Issue>> GetIssue(GetIssueRequest request);

        [MustUseReturnValue]
        Response<GetResult<IssueAttachment>> GetIssueAttachment(GetIssueAttachmentRequest request);

        [MustUseReturnValue]
        Response<GetIssuePageResult> GetIssuePage(GetIssuePageRequest request);

        [MustUseReturnValue]
        Response<PublishToJiraResult> PublishToJira(PublishToJiraCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateIssue(UpdateIssueCommand command);
    }
}
