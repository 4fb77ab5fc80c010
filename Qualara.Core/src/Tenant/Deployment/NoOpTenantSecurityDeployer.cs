/*
 * ITenantSecurityDeployer that does nothing: both permission calls return at once with no effect,
 * whatever features, services or tenant are passed.
 */
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Api.System.Tenant;
using System.Collections.Generic;

namespace Qualara.Core.Tenant.Deployment
{
    internal class NoOpTenantSecurityDeployer : ITenantSecurityDeployer
    {
        public void CreateFeaturesPermissions(IList<FeatureName> features, TenantDescriptor tenantDescriptor = null)
        {
        }

        public void CreateServicesPermissions(IReadOnlyList<string> serviceNames, TenantDescriptor tenantDescriptor = null)
        {
        }
    }
}
