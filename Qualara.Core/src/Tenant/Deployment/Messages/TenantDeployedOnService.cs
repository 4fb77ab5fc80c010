/*
 * Message reporting that a tenant was deployed on one named service, with the features involved;
 * every property is publicly settable.
 */
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Service.Messaging;
using System.Collections.Generic;

namespace Qualara.Core.Tenant.Deployment.Messages
{
    public class TenantDeployedOnService : Message
    {
        public TenantDescriptor TenantDescriptor { get; set; }

        public string ServiceName { get; set; }

        public IList<FeatureName> Features { get; set; }
    }
}
