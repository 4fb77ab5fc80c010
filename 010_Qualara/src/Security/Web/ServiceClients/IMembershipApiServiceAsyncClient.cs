using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Asynchronous form of the membership client, extending the blocking interface. According to
    /// its documentation, GetTrusteeMembershipsAsync raises an exception for a trustee that does
    /// not exist rather than returning an empty list. Callers should expect that failure path.
    /// </summary>
    public interface IMembershipApiServiceAsyncClient : IMembershipApiServiceClient
    {
        /// <summary>
        /// Gets a list of memberships.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>List of memberships.</returns>
        [MustUseReturnValue]
        Task<Response<List<Membership>>> GetMembershipAsync(GetMembershipRequest request);

        /// <summary>
        /// Gets memberships page.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Asynchronous page of memberships.</returns>
        [MustUseReturnValue]
        Task<Response<GetMembershipsPageResult>> GetMembershipsPageAsync(GetMembershipsPageRequest request);

        /// <summary>
        /// Checks if a user is a member of a group.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Is group member or not.</returns>
        [MustUseReturnValue]
        Task<Response<bool>> IsGroupMemberAsync(IsGroupMemberRequest request);

        /// <summary>
        /// Updates membership.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateMembershipAsync(UpdateMembershipCommand command);

        /// <summary>
        /// Gets the memberships by groups id.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>List of memberships.</returns>
        [MustUseReturnValue]
        Task<Response<IReadOnlyList<Membership>>> GetGroupMembershipsAsync(GetGroupMembershipsRequest request);

        /// <summary>
        /// Gets a page of memberships.. Groups are filtered by Organizational Unit
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Asynchronous page of group memberships.</returns>
        [MustUseReturnValue]
        Task<Response<GroupMembershipsPagedResult>> GetGroupMembershipsPageAsync(GetGroupMembershipsPageRequest request);

        /// <summary>
        /// Gets a page of group members.
        /// Groups are filtered by organizational unit.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Asynchronous page of group members grouped by group</returns>
        [MustUseReturnValue]
        Task<Response<GroupMembersPagedResult>> GetGroupMembersPageAsync(GetGroupMembersPageRequest request);

        /// <summary>
        /// Gets list of memberships for given users.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>List of trustee memberships or exception if trustee does not exist</returns>
        [MustUseReturnValue]
        Task<Response<IReadOnlyList<Membership>>> GetTrusteeMembershipsAsync(GetTrusteeMembershipsRequest request);

        /// <summary>
        /// Gets organizational unit IDs to group IDs.
        /// </summary>
        /// <template>request Request.</template>
        /// <returns>Response of organizational unit IDs to group IDs.</returns>
        [MustUseReturnValue]
        Task<Response<IReadOnlyList<OrganizationalUnitToGroupIdsResult>>> GetOrganizationalUnitToGroupIdsAsync(GetOrganizationalUnitToGroupIdsRequest request);

        /// <summary>
        /// Gets group IDs.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Response data with the requested group IDs.</returns>
        [MustUseReturnValue]
        Task<Response<IReadOnlyList<int>>> GetGroupIdsAsync(GetGroupIdsRequest request);
    }
}
