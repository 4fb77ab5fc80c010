using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Blocking client for permission checks and changes. ChangePermissions acts on users over a
    /// permission container. ChangeEntityPermissions acts on a trustee or user id over an entity
    /// identified by its permission container id. The two commands are not interchangeable. Both
    /// return Unit inside Response, so failure is visible only in the wrapper.
    /// </summary>
    public interface IPermissionApiServiceClient
    {
        /// <summary>
        /// Gets all users which are allowed.
        /// </summary>
        /// <param name="request">Is allowed request.</param>
        /// <returns>Users with permissions result data list.</returns>
        [MustUseReturnValue]
        Response<List<UsersWithPermissionsResult>> GetUsersWithPermissions(GetUsersWithPermissionsRequest request);

        /// <summary>
        /// Checks if the user can execute action in context.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Permission.</returns>
        [MustUseReturnValue]
        Response<List<PermissionsCheckResult>> AreAllowed(AreAllowedRequest request);

        /// <summary>
        /// Gets effective permissions list for given users.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Effective permissions.</returns>
        [MustUseReturnValue]
        Response<List<GetEffectivePermissionsResult>> GetEffectivePermissions(GetEffectivePermissionsRequest request);

        /// <summary>
        /// Changes the permissions of users on a permission container.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> ChangePermissions(ChangePermissionsCommand command);

        /// <summary>
        /// Gets users permission list.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Users permissions list.</returns>
        [MustUseReturnValue]
        Response<List<UsersPermissionsResult>> GetUsersPermissions(GetUsersPermissionsRequest request);

        /// <summary>
        /// Checks if the user can execute action in context.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>permission.</returns>
        [MustUseReturnValue]
        Response<PermissionValue> IsAllowed(IsAllowedRequest request);

        /// <summary>
        /// Changes the permissions of trustee/userId on an entity(permissionContainer ID).
        /// <paramref name="command"/>request.
        /// </summary>
        /// <returns>Result of making <paramref name="command"/>.</returns>
        [MustUseReturnValue]
        Response<Unit> ChangeEntityPermissions(ChangeEntityPermissionsCommand command);
    }
}
