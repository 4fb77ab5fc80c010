/*
 * Read side of the tenant settings store, returning the settings of every stored tenant or of one
 * tenant.
 */
using Qualara.Core.Contract.Api.System.Tenant;
using System.Collections.Generic;

namespace Qualara.Core.Data.Settings
{
    public interface ITenantDbSettingsReadStorage
    {
        IReadOnlyList<TenantDatabaseSettings> GetAllSettings();

        TenantDatabaseSettings GetSettings(TenantDescriptor tenantDescriptor);
    }
}
