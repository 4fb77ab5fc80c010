/*
 * Message carrying a tenant, its template schema name, a list of feature names and the service
 * flags for those features. The private constructor and private setters leave Create as the only
 * way the shown code fills an instance, so its values are fixed once built.
 */
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Service.Messaging;
using System.Collections.Generic;

namespace Qualara.Core.Tenant.Messages
{
    public class TenantFeaturesAdded : Message
    {
        private TenantFeaturesAdded() { }

        /// <summary>
        /// Stores the given references as they are; the feature list is not copied, so later
        /// changes made by the caller show through.
        /// </summary>
        public static TenantFeaturesAdded Create(TenantInfo tenantDescriptor, string templateSchemaName, IList<FeatureName> featureNames, ServiceFlags servicesForNewFeatures) => new TenantFeaturesAdded
        {
            TenantInfo = tenantDescriptor,
            TemplateSchemaName = templateSchemaName,
            FeatureNames = featureNames,
            ServicesForNewFeatures = servicesForNewFeatures,
        };

        public TenantInfo TenantInfo { get; private set; }

        public string TemplateSchemaName { get; private set; }

        public IList<FeatureName> FeatureNames { get; private set; }

        public ServiceFlags ServicesForNewFeatures { get; private set; }
    }
}
