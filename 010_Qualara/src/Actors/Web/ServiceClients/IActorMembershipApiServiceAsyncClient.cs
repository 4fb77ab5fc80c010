/*
 * Async contract for actor group memberships, extending IActorMembershipApiServiceClient so
 * implementations supply both forms. Members come in pairs seen from each side, groups of actors
 * and actors in a group, each with a full MembershipEntity list, a page and an update. The
 * remaining two return bare int ids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Response;

	public interface IActorMembershipApiServiceAsyncClient : IActorMembershipApiServiceClient
	{

        [MustUseReturnValue]
        Task<Response<IList<MembershipEntity>>> GetActorGroupsMembershipsAsync(GetActorGroupsMembershipsRequest request);

        [MustUseReturnValue]
        Task<Response<MembershipsPageResult>> GetActorGroupsPageAsync(GetActorGroupsPageRequest request);

        [MustUseReturnValue]
        Task<Response<IList<int>>> GetActorIdsInActorGroupAsync(GetActorIdsInActorGroupRequest request);

        /// <summary>
        /// The plural form returns one KeyedResult per key, each holding a read-only list of ints,
        /// so several groups are answered in one call instead of one GetActorIdsInActorGroupAsync
        /// call each.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IReadOnlyList<KeyedResult<int, IReadOnlyList<int>>>>> GetActorIdsInActorGroupsAsync(GetActorIdsInActorGroupsRequest request);

        [MustUseReturnValue]
        Task<Response<IList<MembershipEntity>>> GetActorsInGroupMembershipsAsync(GetActorsInGroupMembershipsRequest request);

        [MustUseReturnValue]
        Task<Response<MembershipsPageResult>> GetActorsInGroupPageAsync(GetActorsInGroupPageRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateActorGroupsMembershipAsync(UpdateActorGroupsMembershipCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateActorsInGroupMembershipAsync(UpdateActorsInGroupMembershipCommand command);
    }
}
