/*
 * Task-returning counterpart of IActorAttachmentApiServiceClient, which it extends.
 * Implementations must therefore supply both forms of each attachment operation: create, delete,
 * single read, paged read and update.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorAttachmentApiServiceAsyncClient : IActorAttachmentApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateActorAttachmentAsync(CreateActorAttachmentCommand command);

    /// <summary>
    /// Deletion reports a DeleteResultCode, rather than Unit or the DeleteResult type used for
    /// actors.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteActorAttachmentAsync(DeleteActorAttachmentCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<ActorAttachment>>> GetActorAttachmentAsync(GetActorAttachmentRequest request);

    [MustUseReturnValue]
    Task<Response<ActorAttachmentPagedResult>> GetActorAttachmentPageAsync(GetActorAttachmentPageRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateActorAttachmentAsync(UpdateActorAttachmentCommand command);
}
