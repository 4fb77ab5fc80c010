using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Asynchronous form of the group client. It extends the blocking interface, so an
    /// implementation has to provide both forms of every group operation. Each pair should behave
    /// the same apart from how it is awaited. Every method carries MustUseReturnValue because the
    /// outcome comes back inside the Response wrapper rather than as a thrown error. Discarding the
    /// returned task or response hides whether the call succeeded.
    /// </summary>
    public interface IGroupApiServiceAsyncClient : IGroupApiServiceClient
    {
        /// <summary>
        /// Delete group by id.
        /// </summary>
        /// <param name="command">Group to delete.</param>
        /// <returns>Delete result code.</returns>
        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteGroupAsync(DeleteGroupCommand command);

        /// <summary>
        /// Create a new group and returns its id.
        /// </summary>
        /// <param name="command">Create group command.</param>
        /// <returns>Id of the created group.</returns>
        [MustUseReturnValue]
        Task<Response<TrusteeReference>> CreateGroupAsync(CreateGroupCommand command);

        /// <summary>
        /// Update an existing group.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Id of the updated group.</returns>
        [MustUseReturnValue]
        Task<Response<TrusteeReference>> UpdateGroupAsync(UpdateGroupCommand command);

        /// <summary>
        /// Gets the group page.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Pageresult of groups.</returns>
        [MustUseReturnValue]
        Task<Response<GroupPageResult>> GetGroupPageAsync(GetGroupPageRequest request);

        /// <summary>
        /// Gets the groups.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Group list.</returns>
        [MustUseReturnValue]
        Task<Response<IList<Group>>> GetGroupsAsync(GetGroupsRequest request);

        /// <summary>
        /// Lookup groups by group name or group id.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Entity descriptors of groups found.</returns>
        [MustUseReturnValue]
        Task<Response<List<EntityDescriptor>>> LookupGroupsAsync(LookupGroupsRequest request);

        /// <summary>
        /// Gets the group usage.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Usage of a group.</returns>
        [MustUseReturnValue]
        Task<Response<GetResult<GroupUsage>>> GetGroupUsageAsync(GetGroupUsageRequest request);

        /// <summary>
        /// Gets the group.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Request.</returns>
        [MustUseReturnValue]
        Task<Response<Group>> GetGroupAsync(GetGroupRequest request);
    }
}
