using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Data.Settings;

namespace Qualara.Core.Tenant
{
    /// <summary>
    /// Represents a "template" for a tenant. Contains data such as: tenant descriptor, associated DB settings, etc.
    /// </summary>
    public class TenantInfo
    {
        /// <summary>
        /// The "descriptor" for tenant - contains it's unique ID, Name, All features, Abbreviation, etc.
        /// </summary>
        public TenantDescriptor TenantDescriptor { get; set; }

        /// <summary>
        /// Services flags - if no flags are set, all flegs - present in the assemblies of the services are used. 
        /// </summary>
        public ServiceFlags Services { get; set; }

        /// <summary>
        /// Database setting template. Includes "DatabaseAlias", which defines the schema name, something in the DB connection string
        /// which should be changed, if the tenant will run on a new service...
        /// </summary>
        public DatabaseSettings DatabaseSettings { get; set; }

        /// <summary>
        /// Relies on TenantDescriptor's own ToString, and prints empty if the descriptor is null.
        /// </summary>
        public override string ToString()
        {
            return $"TenantInfo: {TenantDescriptor}";
        }
    }
}
