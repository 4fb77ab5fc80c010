/*
 * Describes what a tenant deployment covers: the services, the service databases, the metadata
 * packages and the model inits to run.
 */
using Qualara.Core.Contract.Api.Metadata;
using Qualara.Core.Contract.Api.System;
using System.Collections.Generic;

namespace Qualara.Core.Tenant.Deployment
{
    public class TenantDeploymentPlan
    {
        /// <summary>
        /// The lists are stored as passed. The private setters fix the references, but the contents
        /// of the lists can still change.
        /// </summary>
        public TenantDeploymentPlan(ServiceFlags services, ServiceFlags serviceDatabases, List<MetadataPackageDescriptor> metadataPackages, List<ModelInitName> modelInits)
        {
            Services = services;
            ServiceDatabases = serviceDatabases;
            MetadataPackages = metadataPackages;
            ModelInits = modelInits;
        }

        public ServiceFlags Services { get; private set; }

        public ServiceFlags ServiceDatabases { get; private set; }

        public List<MetadataPackageDescriptor> MetadataPackages { get; private set; }

        public List<ModelInitName> ModelInits { get; private set; }
    }
}
