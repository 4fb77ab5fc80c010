/*
 * Message announcing that a template was created for a tenant, with the tenant info and its
 * feature list. The private constructor and setters leave Create as the only way to fill it in
 * code.
 */
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Service.Messaging;
using Qualara.Core.Tenant;
using System.Collections.Generic;

namespace Qualara.Core.Templates
{
    public class TemplateCreated : Message
    {
        private TemplateCreated()
        {
        }

        public static TemplateCreated Create(TenantInfo tenantInfo, IList<FeatureName> featureNames)
            => new TemplateCreated {TenantInfo = tenantInfo, FeatureNames = featureNames};

        public TenantInfo TenantInfo { get; private set; }

        public IList<FeatureName> FeatureNames { get; private set; }
    }
}
