/*
 * Write side of the tenant settings store: set the whole list, append one entry, or remove a
 * tenant's entry.
 */
using Qualara.Core.Contract.Api.System.Tenant;
using System.Collections.Generic;

namespace Qualara.Core.Data.Settings
{
    public interface ITenantDbSettingsStorage : ITenantDbSettingsReadStorage
    {
        void SetSettingsList(IReadOnlyList<TenantDatabaseSettings> databaseSettingsList);

        void AppendSettings(TenantDatabaseSettings databaseSettings);

        /// <summary>
        /// The bool result is named as whether a setting was removed.
        /// </summary>
        bool RemoveSetting(TenantDescriptor tenantDescriptor);
    }
}
