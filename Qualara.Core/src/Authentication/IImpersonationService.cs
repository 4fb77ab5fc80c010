/*
 * Begins a context that runs as the system user or as a given user, optionally with a tenant, a
 * token expiry in hours, or impersonation settings. Each call returns an IDisposable handle for
 * the context it began.
 */
using System;
using Qualara.Core.Contract.Api.System.Identity;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Core.Authentication
{
    public interface IImpersonationService
    {
        IDisposable BeginSystemUserContext(
            TenantDescriptor tenantDescriptor = null,
            int? accessTokenExpirePeriodInHours = null);

        IDisposable BeginSystemUserContext(ImpersonationSettings settings);

        IDisposable BeginUserContext(UserDescriptor userDescriptor, ImpersonationSettings settings = null);
    }
}
