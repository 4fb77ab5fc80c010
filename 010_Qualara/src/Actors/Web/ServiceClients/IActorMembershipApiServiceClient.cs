/*
 * Synchronous membership contract between actors and actor groups. Reads come either as a full
 * IList of MembershipEntity or as a MembershipsPageResult, so callers choose between loading
 * everything and paging. Updates for either side return Response<Unit>.
 */
using System.Collections.Generic;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Response;

	public interface IActorMembershipApiServiceClient
	{

        [MustUseReturnValue]
        Response<IList<MembershipEntity>> GetActorGroupsMemberships(GetActorGroupsMembershipsRequest request);

        [MustUseReturnValue]
        Response<MembershipsPageResult> GetActorGroupsPage(GetActorGroupsPageRequest request);

        [MustUseReturnValue]
        Response<IList<int>> GetActorIdsInActorGroup(GetActorIdsInActorGroupRequest request);

        /// <summary>
        /// Each KeyedResult pairs one int key with a read-only list of ints. This is the batch
        /// counterpart of GetActorIdsInActorGroup, which returns a single IList&lt;int&gt;.
        /// </summary>
        [MustUseReturnValue]
        Response<IReadOnlyList<KeyedResult<int, IReadOnlyList<int>>>> GetActorIdsInActorGroups(GetActorIdsInActorGroupsRequest request);


        [MustUseReturnValue]
        Response<IList<MembershipEntity>> GetActorsInGroupMemberships(GetActorsInGroupMembershipsRequest request);

        [MustUseReturnValue]
        Response<MembershipsPageResult> GetActorsInGroupPage(GetActorsInGroupPageRequest request);


        [MustUseReturnValue]
        Response<Unit> UpdateActorGroupsMembership(UpdateActorGroupsMembershipCommand command);


        [MustUseReturnValue]
        Response<Unit> UpdateActorsInGroupMembership(UpdateActorsInGroupMembershipCommand command);

    }
}
