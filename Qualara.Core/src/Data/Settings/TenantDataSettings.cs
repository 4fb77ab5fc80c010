using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Core.Data.Settings
{
    /// <summary>
    /// Pairs a tenant descriptor with its database settings. `TenantDatabaseSettingsEntity`
    /// flattens that pair into scalar columns for persistence and rebuilds it on demand.
    /// </summary>
    public class TenantDatabaseSettings
    {
        public static readonly TenantDatabaseSettings Default = new TenantDatabaseSettings(TenantDescriptor.Default, DatabaseSettings.Default);

        public TenantDatabaseSettings()
        {
        }

        public TenantDatabaseSettings(TenantDescriptor tenantDescriptor, DatabaseSettings databaseSettings)
        {
            TenantDescriptor = tenantDescriptor;
            DatabaseSettings = databaseSettings;
        }

        public TenantDescriptor TenantDescriptor { get; set; }

        public DatabaseSettings DatabaseSettings { get; set; }

        public override string ToString()
        {
            return $"TenantDatabaseSettings: {TenantDescriptor}";
        }
    }

    public class TenantDatabaseSettingsEntity : IDomainEntity
    {
        protected TenantDatabaseSettingsEntity()
        {
        }

        /// <summary>
        /// The descriptor and the settings, including their connection-string settings, must be
        /// non-null, or this constructor throws `NullReferenceException`.
        /// </summary>
        public TenantDatabaseSettingsEntity(TenantDatabaseSettings settings)
        {
            TenantDomainName = settings.TenantDescriptor.DomainName;
            TenantKind = settings.TenantDescriptor.TenantKind;
            SetDatabaseSettings(settings.DatabaseSettings);
        }

        public int Id { get; set; }

        /// <summary>
        /// Copies only the flat values, so later changes to the source settings do not reach this
        /// entity.
        /// </summary>
        public void SetDatabaseSettings(DatabaseSettings databaseSettings)
        {
            SchemaName = databaseSettings.SchemaName;
            UseDefaultConnectionString = databaseSettings.ConnectionStringSettings.UseDefaultConnectionString;
            CustomConnectionString = databaseSettings.ConnectionStringSettings.CustomConnectionString;
        }

        public TenantKind TenantKind { get; set; }

        public string TenantDomainName { get; set; }

        public string SchemaName { get; set; }

        public bool UseDefaultConnectionString { get; set; }

        public string CustomConnectionString { get; set; }


        /// <summary>
        /// This builds new descriptor and settings objects on each call. The result equals the
        /// stored values only through their value equality.
        /// </summary>
        public TenantDatabaseSettings ToTenantDatabaseSettings()
        {
            return new TenantDatabaseSettings(new TenantDescriptor(TenantDomainName, TenantKind),
                new DatabaseSettings(SchemaName, new ConnectionStringSettings(UseDefaultConnectionString, CustomConnectionString)));
        }
    }
}
