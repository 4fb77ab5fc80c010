/*
 * Exposes tenant database settings as a list of all settings, a map from tenant to settings, a
 * lookup by tenant in plain and Try forms, and a reverse lookup from settings to tenant.
 */
using Qualara.Core.Contract.Api.System.Tenant;
using System.Collections.Generic;

namespace Qualara.Core.Data.Settings
{
    public interface IDatabaseSettingsProvider
    {
        IReadOnlyList<DatabaseSettings> GetAllDatabaseSettings();

        IReadOnlyDictionary<TenantDescriptor, DatabaseSettings> GetAllTenantsWithSettings();

        DatabaseSettings GetDatabaseSettings(TenantDescriptor tenantDescriptor);

        /// <summary>
        /// Try pattern: the bool result says whether settings were found for the tenant.
        /// </summary>
        bool TryGetDatabaseSettings(
            TenantDescriptor tenantDescriptor,
            out DatabaseSettings databaseSettings);

        TenantDescriptor GetTenantDescriptorByDatabaseSettings(DatabaseSettings databaseSettings);
    }
}
