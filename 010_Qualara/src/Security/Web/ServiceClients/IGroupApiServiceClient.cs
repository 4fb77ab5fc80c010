using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;
using System.Linq;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Blocking client for group management. Create and update both return a TrusteeReference,
    /// which shows that a group is addressed as a trustee, the same kind of reference that
    /// memberships and permissions use. Delete reports a DeleteResultCode instead of Unit, so
    /// callers must inspect that code rather than assume the delete happened. Every result is
    /// wrapped in Response and marked MustUseReturnValue, so ignoring the return value drops the
    /// failure information.
    /// </summary>
    public interface IGroupApiServiceClient
    {
        /// <summary>
        /// Delete group by id.
        /// </summary>
        /// <param name="command">Group to delete.</param>
        /// <returns>Delete result code.</returns>
        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteGroup(DeleteGroupCommand command);

        /// <summary>
        /// Create a new group and returns its id.
        /// </summary>
        /// <param name="command">Create group command.</param>
        /// <returns>Id of the created group.</returns>
        [MustUseReturnValue]
        Response<TrusteeReference> CreateGroup(CreateGroupCommand command);

        /// <summary>
        /// Update an existing group.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Id of the updated group.</returns>
        [MustUseReturnValue]
        Response<TrusteeReference> UpdateGroup(UpdateGroupCommand command);

        /// <summary>
        /// Gets the group page.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Pageresult of groups.</returns>
        [MustUseReturnValue]
        Response<GroupPageResult> GetGroupPage(GetGroupPageRequest request);

        /// <summary>
        /// Gets the groups.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Group list.</returns>
        [MustUseReturnValue]
        Response<IList<Group>> GetGroups(GetGroupsRequest request);

        /// <summary>
        /// Lookup groups by group name or group id.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Entity descriptors of groups found.</returns>
        [MustUseReturnValue]
        Response<List<EntityDescriptor>> LookupGroups(LookupGroupsRequest request);

        /// <summary>
        /// Gets the group usage.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Usage of a group.</returns>
        [MustUseReturnValue]
        Response<GetResult<GroupUsage>> GetGroupUsage(GetGroupUsageRequest request);

        /// <summary>
        /// Gets the group.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Request.</returns>
        [MustUseReturnValue]
        Response<Group> GetGroup(GetGroupRequest request);
    }
}
