using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Asynchronous form of the permission client, extending the blocking interface. IsAllowedAsync
    /// returns a PermissionValue rather than a bool, so callers must interpret that value.
    /// AreAllowedAsync checks several items in one call and returns a list of results.
    /// </summary>
    public interface IPermissionApiServiceAsyncClient : IPermissionApiServiceClient
    {
        /// <summary>
        /// Gets all users which are allowed.
        /// </summary>
        /// <param name="request">Is allowed request.</param>
        /// <returns>Users with permissions result data list.</returns>
        [MustUseReturnValue]
        Task<Response<List<UsersWithPermissionsResult>>> GetUsersWithPermissionsAsync(GetUsersWithPermissionsRequest request);

        /// <summary>
        /// Checks if the user can execute action in context.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Permission.</returns>
        [MustUseReturnValue]
        Task<Response<List<PermissionsCheckResult>>> AreAllowedAsync(AreAllowedRequest request);

        /// <summary>
        /// Gets effective permissions list for given users.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Effective permissions.</returns>
        [MustUseReturnValue]
        Task<Response<List<GetEffectivePermissionsResult>>> GetEffectivePermissionsAsync(GetEffectivePermissionsRequest request);

        /// <summary>
        /// Changes the permissions of users on a permission container.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> ChangePermissionsAsync(ChangePermissionsCommand command);

        /// <summary>
        /// Gets users permission list.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Users permissions list.</returns>
        [MustUseReturnValue]
        Task<Response<List<UsersPermissionsResult>>> GetUsersPermissionsAsync(GetUsersPermissionsRequest request);

        /// <summary>
        /// Checks if the user can execute action in context.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>permission.</returns>
        [MustUseReturnValue]
        Task<Response<PermissionValue>> IsAllowedAsync(IsAllowedRequest request);

        /// <summary>
        /// Changes the permissions of trustee/userId on an entity(permissionContainer ID).
        /// <paramref name="command"/>request.
        /// </summary>
        /// <returns>Result of making <paramref name="command"/>.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> ChangeEntityPermissionsAsync(ChangeEntityPermissionsCommand command);
    }
}
