/*
 * Creates permissions for features or for services. The tenant descriptor is optional and defaults
 * to null, which leaves the choice of target tenant to the implementation.
 */
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Api.System.Tenant;
using System.Collections.Generic;

namespace Qualara.Core.Tenant.Deployment
{
    public interface ITenantSecurityDeployer
    {
        void CreateFeaturesPermissions(
            IList<FeatureName> features,
            TenantDescriptor tenantDescriptor = null);

        void CreateServicesPermissions(
            IReadOnlyList<string> serviceNames,
            TenantDescriptor tenantDescriptor = null);
    }
}
