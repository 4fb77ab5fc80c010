/*
 * Task-returning counterpart of IActorAttachmentTypeApiServiceClient, which it extends. Alongside
 * create, delete, read and update, it adds a system-name uniqueness check, and implementations
 * must provide both the synchronous and the asynchronous member of each.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorAttachmentTypeApiServiceAsyncClient : IActorAttachmentTypeApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateActorAttachmentTypeAsync(CreateActorAttachmentTypeCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteActorAttachmentTypeAsync(DeleteActorAttachmentTypeCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<ActorAttachmentType>>> GetActorAttachmentTypeAsync(GetActorAttachmentTypeRequest request);

    /// <summary>
    /// The list read yields ActorAttachmentType entries directly in a ResponseList, without
    /// KeyedResult wrappers.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<ActorAttachmentType>> GetActorAttachmentTypesAsync(GetActorAttachmentTypesRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsActorAttachmentTypeSystemNameUniqueAsync(IsActorAttachmentTypeSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateActorAttachmentTypeAsync(UpdateActorAttachmentTypeCommand command);
}
