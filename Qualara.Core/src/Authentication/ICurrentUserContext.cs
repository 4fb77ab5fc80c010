/*
 * Describes whom the current call runs as: the user identity, id and name, organizational unit,
 * tenant, token id, login option and system flag. It also carries OriginalUserId, which may be
 * null, and OriginalUserName.
 */
using Qualara.Core.Data;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Identity;

namespace Qualara.Core.Authentication
{
    public interface ICurrentUserContext
    {
        UserIdentity UserIdentity { get; }

        int UserId { get; }

        int OrganizationalUnitId { get; }

        string UserName { get; }

        int? OriginalUserId { get; }

        string OriginalUserName { get; }

        bool IsSystem { get; }

        TenantDescriptor TenantDescriptor { get; }

        string TokenId { get; }

        int LoginOptionId { get; }
    }
}
