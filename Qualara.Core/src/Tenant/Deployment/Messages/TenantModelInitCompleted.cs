/*
 * Message reporting that one named model init finished for the tenant given by TenantDescriptor.
 */
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Service.Messaging;

namespace Qualara.Core.Tenant.Deployment.Messages
{
    public class TenantModelInitCompleted : Message
    {
        public TenantDescriptor TenantDescriptor { get; set; }

        public ModelInitName ModelInitName { get; set; }
    }
}
