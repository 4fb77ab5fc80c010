/*
 * Synchronous attachment-type operations, each marked MustUseReturnValue and each taking one
 * Command or Request object.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorAttachmentTypeApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateActorAttachmentType(CreateActorAttachmentTypeCommand command);

    /// <summary>
    /// Deletion returns DeleteResultCode, the same payload type as attachment deletion.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteActorAttachmentType(DeleteActorAttachmentTypeCommand command);

    [MustUseReturnValue]
    Response<GetResult<ActorAttachmentType>> GetActorAttachmentType(GetActorAttachmentTypeRequest request);

    [MustUseReturnValue]
    ResponseList<ActorAttachmentType> GetActorAttachmentTypes(GetActorAttachmentTypesRequest request);

    /// <summary>
    /// The uniqueness check answers with a bare bool in a Response, the same shape as the actor
    /// uniqueness and permission checks.
    /// </summary>
    [MustUseReturnValue]
    Response<bool> IsActorAttachmentTypeSystemNameUnique(IsActorAttachmentTypeSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateActorAttachmentType(UpdateActorAttachmentTypeCommand command);
}
