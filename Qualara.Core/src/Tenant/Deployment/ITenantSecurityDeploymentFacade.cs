/*
 * Creates a tenant's permissions for both service names and features in one call, with the tenant
 * required.
 */
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Api.System.Tenant;
using System.Collections.Generic;

namespace Qualara.Core.Tenant.Deployment
{
    public interface ITenantSecurityDeploymentFacade
    {
        void CreateTenantPermissions(
            IReadOnlyList<string> serviceNames,
            IList<FeatureName> features,
            TenantDescriptor tenant);
    }
}
