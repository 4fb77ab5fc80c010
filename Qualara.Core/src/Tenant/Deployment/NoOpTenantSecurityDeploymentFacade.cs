using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Api.System.Tenant;
using System.Collections.Generic;

namespace Qualara.Core.Tenant.Deployment
{
    /// <summary>
    /// Intentionally left empty class - because this action should not should be made in IIS Services
    /// Create and assign permissions must be done in Windows Services
    /// </summary>
    internal class NoOpTenantSecurityDeploymentFacade : ITenantSecurityDeploymentFacade
    {
        /// <summary>
        /// Does nothing for every input, so no permissions are created through this implementation.
        /// </summary>
        public void CreateTenantPermissions(IReadOnlyList<string> serviceNames, IList<FeatureName> features, TenantDescriptor tenant) { }
    }
}
