/*
 * Exposes the current user's details by reading them from UserIdentity.Current, and adds a guard
 * that rejects anyone but the dbo tenant's admin.
 */
using Qualara.Core.Contract.Api.Response.Exceptions;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Identity;

namespace Qualara.Core.Authentication
{
    class CurrentUserContext : ICurrentUserContext
    {
        /// <summary>
        /// Read on every property access, so each value reflects the identity that is current at
        /// that moment.
        /// </summary>
        public UserIdentity UserIdentity =>  UserIdentity.Current;

        /// <summary>
        /// Null when the identity has no original user.
        /// </summary>
        public int? OriginalUserId => UserIdentity.OriginalUser?.Id;
        public string OriginalUserName => UserIdentity.OriginalUser?.Name;
        public string UserName => UserIdentity.User.Name;
        public bool IsSystem => UserIdentity.IsSystem;
        public int UserId => UserIdentity.User.Id;
        public int OrganizationalUnitId => UserIdentity.OrganizationalUnitId;
        public TenantDescriptor TenantDescriptor => UserIdentity.TenantDescriptor;
        public string TokenId => UserIdentity.TokenId;

        public int LoginOptionId => UserIdentity.LoginOptionId;
    }

    public static class CurrentUserContextExtensions
    {
        public static void EnsureDboAdmin(this ICurrentUserContext currentUser)
        {
            // The name check is an exact, case-sensitive match, so "Admin" fails. Both conditions
            // must hold, or AccessDeniedException is thrown.
            if (currentUser.UserName != "admin" || !currentUser.TenantDescriptor.IsDbo())
            {
                throw new AccessDeniedException("Only admin of dbo tenant is expected.");
            }
        }
    }
}
