/*
 * Asynchronous issue client extending the synchronous one, so an implementer must supply all the
 * synchronous members as well. Each method wraps in a Task the Response type of its synchronous
 * counterpart. The members cover issue creation, update, lookup and paging, attachment lookup,
 * streaming and deletion, and PublishToJira.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IIssueApiServiceAsyncClient : IIssueApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateIssueAsync(CreateIssueCommand command);

        /// <summary>
        /// CreateIssueAttachmentAndUploadAsync has no synchronous counterpart in the base
        /// interface, so it exists only on this asynchronous contract; it returns a CreateResult,
        /// like CreateIssueAsync.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateIssueAttachmentAndUploadAsync(CreateIssueAttachmentAndUploadCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> DeleteAttachmentAsync(DeleteAttachmentCommand command);

        /// <summary>
        /// Attachment content comes back as an IStreamWithMetadata inside the Response rather than
        /// as a GetResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IStreamWithMetadata>> GetAttachmentStreamAsync(GetAttachmentStreamRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<Issue>>> GetIssueAsync(GetIssueRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<IssueAttachment>>> GetIssueAttachmentAsync(GetIssueAttachmentRequest request);

        [MustUseReturnValue]
        Task<Response<GetIssuePageResult>> GetIssuePageAsync(GetIssuePageRequest request);

        [MustUseReturnValue]
        Task<Response<PublishToJiraResult>> PublishToJiraAsync(PublishToJiraCommand command);
        
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateIssueAsync(UpdateIssueCommand command);
    }
}
