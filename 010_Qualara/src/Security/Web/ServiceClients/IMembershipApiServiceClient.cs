using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Blocking client for memberships. Several page queries filter groups by organizational unit,
    /// so a page may omit groups that exist outside the requested unit. GetGroupIds and
    /// GetOrganizationalUnitToGroupIds return plain ids rather than full entities. They suit
    /// callers that only need to match ids.
    /// </summary>
    public interface IMembershipApiServiceClient
    {
        /// <summary>
        /// Gets a list of memberships.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>List of memberships.</returns>
        [MustUseReturnValue]
        Response<List<Membership>> GetMembership(GetMembershipRequest request);

        /// <summary>
        /// Gets memberships page.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Page of memberships.</returns>
        [MustUseReturnValue]
        Response<GetMembershipsPageResult> GetMembershipsPage(GetMembershipsPageRequest request);

        /// <summary>
        /// Checks if a user is a member of a group.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Is group member or not.</returns>
        [MustUseReturnValue]
        Response<bool> IsGroupMember(IsGroupMemberRequest request);

        /// <summary>
        /// Updates membership.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> UpdateMembership(UpdateMembershipCommand command);

        /// <summary>
        /// Gets the memberships by groups id.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>List of memberships.</returns>
        [MustUseReturnValue]
        Response<IReadOnlyList<Membership>> GetGroupMemberships(GetGroupMembershipsRequest request);

        /// <summary>
        /// Get a page of memberships. Groups are filtered by Organizational Unit
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Page of group memberships.</returns>
        [MustUseReturnValue]
        Response<GroupMembershipsPagedResult> GetGroupMembershipsPage(GetGroupMembershipsPageRequest request);

        /// <summary>
        /// Gets a page of group members.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Page of group members grouped by group.</returns>
        [MustUseReturnValue]
        Response<GroupMembersPagedResult> GetGroupMembersPage(GetGroupMembersPageRequest request);

        /// <summary>
        /// Gets list of memberships for given users.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>List of trustee memberships or exception if trustee does not exist</returns>
        [MustUseReturnValue]
        Response<IReadOnlyList<Membership>> GetTrusteeMemberships(GetTrusteeMembershipsRequest request);

        /// <summary>
        /// Gets organizational unit IDs to group IDs.
        /// </summary>
        /// <template>request Request.</template>
        /// <returns>Response of organizational unit IDs to group IDs.</returns>
        [MustUseReturnValue]
        Response<IReadOnlyList<OrganizationalUnitToGroupIdsResult>> GetOrganizationalUnitToGroupIds(GetOrganizationalUnitToGroupIdsRequest request);

        /// <summary>
        /// Gets group IDs.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Response data with the requested group IDs.</returns>
        [MustUseReturnValue]
        Response<IReadOnlyList<int>> GetGroupIds(GetGroupIdsRequest request);
    }
}
