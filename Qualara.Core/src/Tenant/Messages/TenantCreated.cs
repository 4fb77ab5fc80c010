using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Service.Messaging;
using System.Collections.Generic;

namespace Qualara.Core.Tenant.Messages
{
    /// <summary>
    /// This message represents the "creation of the tenant", it should trigger all the "processes" responsible for the creation of
    /// the template schema, all related metadata and assignment of the features/access rights for all the services.
    /// </summary>
    public class TenantCreated : Message
    {
        public string TemplateSchemaName { get; set; }

        public TenantInfo TenantInfo { get; set; }

        /// <summary>
        /// The features to assign while the tenant is being created.
        /// </summary>
        public IList<FeatureName> Features { get; set; }
    }
}
