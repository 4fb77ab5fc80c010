/*
 * Message asking for a tenant to be deployed from a template schema, with its feature list and a
 * TenantDeploymentPlan.
 */
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Service.Messaging;
using System.Collections.Generic;

namespace Qualara.Core.Tenant.Deployment.Messages
{
    public class TenantDeploymentRequested : Message
    {
        private TenantDeploymentRequested()
        {
        }

        /// <summary>
        /// The private constructor and setters make Create the only way to build the message in
        /// code; the list and the plan are stored by reference, as passed.
        /// </summary>
        public static TenantDeploymentRequested Create(
            string templateSchemaName,
            TenantInfo tenantInfo,
            IList<FeatureName> features,
            TenantDeploymentPlan deploymentPlan)
            => new TenantDeploymentRequested
            {
                TemplateSchemaName = templateSchemaName,
                TenantInfo = tenantInfo,
                Features = features,
                DeploymentPlan = deploymentPlan
            };

        public string TemplateSchemaName { get; private set; }

        public TenantInfo TenantInfo { get; private set; }

        public IList<FeatureName> Features { get; private set; }

        public TenantDeploymentPlan DeploymentPlan { get; private set; }
    }
}
