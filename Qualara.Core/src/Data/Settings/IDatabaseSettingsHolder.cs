/*
 * Extends the settings provider with calls that set the full tenant settings list, add one
 * tenant's settings, or remove a tenant's settings by its descriptor.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Core.Data.Settings
{
    public interface IDatabaseSettingsHolder : IDatabaseSettingsProvider
    {
        void SetTenantsDatabaseSettings(
            IReadOnlyList<TenantDatabaseSettings> tenantsServiceDatabaseSettings);

        void AddTenantsDatabaseSettings(
            TenantDescriptor tenantDescriptor,
            DatabaseSettings databaseSettings);

        void RemoveTenantsDatabaseSettings(TenantDescriptor tenantDescriptor);
    }
}
