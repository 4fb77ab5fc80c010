/*
 * Synchronous attachment operations, each marked MustUseReturnValue and each answering through a
 * Response<T>.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorAttachmentApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateActorAttachment(CreateActorAttachmentCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteActorAttachment(DeleteActorAttachmentCommand command);

    [MustUseReturnValue]
    Response<GetResult<ActorAttachment>> GetActorAttachment(GetActorAttachmentRequest request);

    /// <summary>
    /// Multiple attachments are read only page by page, through ActorAttachmentPagedResult, since
    /// this interface has no unpaged list member.
    /// </summary>
    [MustUseReturnValue]
    Response<ActorAttachmentPagedResult> GetActorAttachmentPage(GetActorAttachmentPageRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateActorAttachment(UpdateActorAttachmentCommand command);
}
