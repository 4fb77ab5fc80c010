/*
 * Synchronous client contract for actor groups. It covers create, delete and update; fetching one
 * group; fetching lists of full groups or of ActorGroupInfo; fetching by ids; and looking up
 * descriptors. A single group comes back as GetResult<ActorGroup>, lists come back as read-only
 * lists, and lookups come back as EntityDescriptor lists.
 */
namespace Qualara.Actors.Web.ServiceClients
{
    using System.Collections.Generic;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;

	public interface IActorGroupApiServiceClient
	{

        /// <summary>
        /// Creating a group returns a GroupReference rather than the int that other create calls in
        /// these clients return.
        /// </summary>
        [MustUseReturnValue]
        Response<GroupReference> CreateActorGroup(CreateActorGroupCommand command);


        #region DeleteActorGroupCommand

        [MustUseReturnValue]
        Response<Unit> DeleteActorGroup(DeleteActorGroupCommand command);

        #endregion

        [MustUseReturnValue]
        Response<GetResult<ActorGroup>> GetActorGroup(GetActorGroupRequest request);


        [MustUseReturnValue]
        Response<IReadOnlyList<ActorGroupInfo>> GetActorGroupInfos(GetActorGroupInfosRequest request);


        [MustUseReturnValue]
        Response<IReadOnlyList<ActorGroup>> GetActorGroups(GetActorGroupsRequest request);

        #region GetActorGroupsByIdsRequest

        [MustUseReturnValue]
        ResponseList<KeyedResult<int, ActorGroup>> GetActorGroupsByIds(GetActorGroupsByIdsRequest request);

        #endregion


        [MustUseReturnValue]
        Response<List<EntityDescriptor>> LookupActorGroups(LookupActorGroupsRequest request);


        [MustUseReturnValue]
        Response<Unit> UpdateActorGroup(UpdateActorGroupCommand command);
    }
}
