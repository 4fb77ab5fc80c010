/*
 * Task-returning counterpart of IActorApiServiceClient, which it extends, so an implementation
 * must provide both the synchronous and the asynchronous member of every actor operation. Each
 * method takes one Command or Request object and repeats its synchronous signature with the result
 * wrapped in a Task. The operations cover archiving, creation, deletion, enabling, reads by id,
 * user id, identifiers or criteria, paging, audit logs, checks, merging and deletion reversal.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorApiServiceAsyncClient : IActorApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> ArchiveActorsAsync(ArchiveActorsCommand command);

    [MustUseReturnValue]
    Task<Response<int>> CreateActorAsync(CreateActorCommand command);

    /// <summary>
    /// Deletion returns a DeleteResult payload rather than the Unit used by archive, unarchive and
    /// update, so the response carries a result value to inspect.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<DeleteResult>> DeleteActorAsync(DeleteActorCommand command);

    /// <summary>
    /// Disable and enable share ChangeActorEnabledStateResult as their payload, while the current
    /// state is read separately through GetActorEnabledStateAsync.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<ChangeActorEnabledStateResult>> DisableActorAsync(DisableActorCommand command);

    [MustUseReturnValue]
    Task<Response<ChangeActorEnabledStateResult>> EnableActorAsync(EnableActorCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<Actor>>> GetActorAsync(GetActorRequest request);

    [MustUseReturnValue]
    Task<Response<GetAuditLogPageResult>> GetActorAuditLogsPageAsync(GetActorAuditLogsPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Actor>>> GetActorByUserIdAsync(GetActorByUserIdRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<ActorEavFieldValue>>> GetActorEavFieldValueAsync(GetActorEavFieldValueRequest request);

    [MustUseReturnValue]
    Task<Response<ActorEnabledState>> GetActorEnabledStateAsync(GetActorEnabledStateRequest request);

    [MustUseReturnValue]
    Task<Response<IList<int>>> GetActorIdsAsync(GetActorIdsRequest request);

    [MustUseReturnValue]
    Task<Response<ActorInfoPageResult>> GetActorInfoPageAsync(GetActorInfoPageRequest request);

    [MustUseReturnValue]
    Task<Response<IList<GetActorPhoneResult>>> GetActorPhonesAsync(GetActorPhonesRequest request);

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, ActorRolesInfo>>>> GetActorRolesInfoAsync(GetActorRolesInfoRequest request);

    [MustUseReturnValue]
    Task<Response<IList<Actor>>> GetActorsAsync(GetActorsRequest request);

    [MustUseReturnValue]
    Task<Response<IList<Actor>>> GetActorsByCriteriaAsync(GetActorsByCriteriaRequest request);

    /// <summary>
    /// These results are keyed by string, unlike the int-keyed reads by user id, roles and texts.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<string, Actor>>>> GetActorsByIdentifiersAsync(GetActorsByIdentifiersRequest request);

    /// <summary>
    /// This read returns a ResponseList rather than the Response of an IList that most other actor
    /// list reads use.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, Actor>>> GetActorsByUserIdsAsync(GetActorsByUserIdsRequest request);

    /// <summary>
    /// The Response here declares a concrete List, not an IList.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<List<ActorCommunicationInfoResult>>> GetActorsCommunicationInfoAsync(GetActorsCommunicationInfoRequest request);

    /// <summary>
    /// The count arrives wrapped in GetResult&lt;int&gt; rather than as a bare int.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult<int>>> GetActorsCountByFilterAsync(GetActorsCountByFilterRequest request);

    [MustUseReturnValue]
    Task<Response<IList<ActorEavFieldValue>>> GetActorsEavFieldValuesAsync(GetActorsEavFieldValuesRequest request);

    [MustUseReturnValue]
    Task<Response<GetActorsEmailsResult>> GetActorsEmailsAsync(GetActorsEmailsRequest request);

    /// <summary>
    /// Two paging reads exist: this one returns GetActorsPageResult, and the criteria variant below
    /// takes its own request and returns its own result type.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetActorsPageResult>> GetActorsPageAsync(GetActorsPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetActorsPageByCriteriaResult>> GetActorsPageByCriteriaAsync(GetActorsPageByCriteriaRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<EntityDescriptor>>> GetActorTextAsync(GetActorTextRequest request);

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, EntityDescriptor>>>> GetActorTextsAsync(GetActorTextsRequest request);

    [MustUseReturnValue]
    Task<Response<MatchingActorsResult>> GetMatchingActorsAsync(GetMatchingActorsRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsActorEavNumberSeriesFieldValueUniqueAsync(IsActorEavNumberSeriesFieldValueUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsActorInRoleAsync(IsActorInRoleRequest request);

    /// <summary>
    /// The other Is checks each yield a single bool, but this one yields a list of int-keyed bool
    /// entries.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, bool>>> IsArchiveActorsAllowedAsync(IsArchiveActorsAllowedRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsCreateActorAllowedAsync(IsCreateActorAllowedRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsUpdateActorAllowedAsync(IsUpdateActorAllowedRequest request);

    /// <summary>
    /// Merge and deletion reversal each return a dedicated result type rather than Unit.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<ActorMergeResult>> MergeActorAsync(MergeActorCommand command);

    [MustUseReturnValue]
    Task<Response<RevertActorDeletionResult>> RevertActorDeletionAsync(RevertActorDeletionCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UnarchiveActorsAsync(UnarchiveActorsCommand command);

    /// <summary>
    /// The single and plural updates both return Unit and differ only in the command type they
    /// take.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> UpdateActorAsync(UpdateActorCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateActorsAsync(UpdateActorsCommand command);
}
