/*
 * Synchronous contract for actor operations, which IActorApiServiceAsyncClient extends. Every
 * member is marked MustUseReturnValue and takes a single object. Operations that change state take
 * Command types, while reads and checks take Request types. Payloads come back inside Response<T>,
 * with Unit where there is no payload, or inside ResponseList<T> for two of the list-shaped
 * results.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorApiServiceClient
{
    /// <summary>
    /// Archive and its counterpart UnarchiveActors both take plural commands and return Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> ArchiveActors(ArchiveActorsCommand command);

    [MustUseReturnValue]
    Response<int> CreateActor(CreateActorCommand command);

    [MustUseReturnValue]
    Response<DeleteResult> DeleteActor(DeleteActorCommand command);

    [MustUseReturnValue]
    Response<ChangeActorEnabledStateResult> DisableActor(DisableActorCommand command);

    [MustUseReturnValue]
    Response<ChangeActorEnabledStateResult> EnableActor(EnableActorCommand command);

    /// <summary>
    /// GetActor and GetActorByUserId both return GetResult&lt;Actor&gt; and differ only in the
    /// request type used to find the actor.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<Actor>> GetActor(GetActorRequest request);

    [MustUseReturnValue]
    Response<GetAuditLogPageResult> GetActorAuditLogsPage(GetActorAuditLogsPageRequest request);

    [MustUseReturnValue]
    Response<GetResult<Actor>> GetActorByUserId(GetActorByUserIdRequest request);

    /// <summary>
    /// The single-value read wraps one ActorEavFieldValue in a GetResult, while
    /// GetActorsEavFieldValues returns a plain IList of them.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<ActorEavFieldValue>> GetActorEavFieldValue(GetActorEavFieldValueRequest request);

    [MustUseReturnValue]
    Response<ActorEnabledState> GetActorEnabledState(GetActorEnabledStateRequest request);

    /// <summary>
    /// Returns bare int values, not Actor objects.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<int>> GetActorIds(GetActorIdsRequest request);

    [MustUseReturnValue]
    Response<ActorInfoPageResult> GetActorInfoPage(GetActorInfoPageRequest request);

    [MustUseReturnValue]
    Response<IList<GetActorPhoneResult>> GetActorPhones(GetActorPhonesRequest request);

    /// <summary>
    /// Role information comes back as int-keyed KeyedResult entries inside an IList.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<int, ActorRolesInfo>>> GetActorRolesInfo(GetActorRolesInfoRequest request);

    [MustUseReturnValue]
    Response<IList<Actor>> GetActors(GetActorsRequest request);

    [MustUseReturnValue]
    Response<IList<Actor>> GetActorsByCriteria(GetActorsByCriteriaRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<string, Actor>>> GetActorsByIdentifiers(GetActorsByIdentifiersRequest request);

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, Actor>> GetActorsByUserIds(GetActorsByUserIdsRequest request);

    [MustUseReturnValue]
    Response<List<ActorCommunicationInfoResult>> GetActorsCommunicationInfo(GetActorsCommunicationInfoRequest request);

    [MustUseReturnValue]
    Response<GetResult<int>> GetActorsCountByFilter(GetActorsCountByFilterRequest request);

    [MustUseReturnValue]
    Response<IList<ActorEavFieldValue>> GetActorsEavFieldValues(GetActorsEavFieldValuesRequest request);

    [MustUseReturnValue]
    Response<GetActorsEmailsResult> GetActorsEmails(GetActorsEmailsRequest request);

    [MustUseReturnValue]
    Response<GetActorsPageResult> GetActorsPage(GetActorsPageRequest request);

    [MustUseReturnValue]
    Response<GetActorsPageByCriteriaResult> GetActorsPageByCriteria(GetActorsPageByCriteriaRequest request);

    /// <summary>
    /// GetActorText yields one EntityDescriptor inside a GetResult, while GetActorTexts yields
    /// int-keyed descriptors.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<EntityDescriptor>> GetActorText(GetActorTextRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<int, EntityDescriptor>>> GetActorTexts(GetActorTextsRequest request);

    [MustUseReturnValue]
    Response<MatchingActorsResult> GetMatchingActors(GetMatchingActorsRequest request);

    /// <summary>
    /// Each of the four bool checks returns its answer directly in Response&lt;bool&gt;, whereas
    /// IsArchiveActorsAllowed answers with a ResponseList.
    /// </summary>
    [MustUseReturnValue]
    Response<bool> IsActorEavNumberSeriesFieldValueUnique(IsActorEavNumberSeriesFieldValueUniqueRequest request);

    [MustUseReturnValue]
    Response<bool> IsActorInRole(IsActorInRoleRequest request);

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, bool>> IsArchiveActorsAllowed(IsArchiveActorsAllowedRequest request);

    [MustUseReturnValue]
    Response<bool> IsCreateActorAllowed(IsCreateActorAllowedRequest request);

    [MustUseReturnValue]
    Response<bool> IsUpdateActorAllowed(IsUpdateActorAllowedRequest request);

    [MustUseReturnValue]
    Response<ActorMergeResult> MergeActor(MergeActorCommand command);

    [MustUseReturnValue]
    Response<RevertActorDeletionResult> RevertActorDeletion(RevertActorDeletionCommand command);

    [MustUseReturnValue]
    Response<Unit> UnarchiveActors(UnarchiveActorsCommand command);

    /// <summary>
    /// The single and plural update commands share a Unit payload.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> UpdateActor(UpdateActorCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateActors(UpdateActorsCommand command);
}
