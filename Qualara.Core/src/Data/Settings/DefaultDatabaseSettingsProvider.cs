/*
 * Maps tenants to database settings. It keeps an in-memory dictionary and mirrors every change to
 * the persistent tenant settings storage. Default tenants (the Main kind with a blank or "dbo"
 * domain) are never stored in the dictionary and always resolve to `DatabaseSettings.Default`.
 * Writes update memory first and then storage.
 */
using Qualara.Core.Contract.Api.Response.Exceptions;
using Qualara.Core.Contract.Api.System.Tenant;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.Data.Settings
{
    internal class DefaultDatabaseSettingsProvider : IDatabaseSettingsHolder, IDatabaseSettingsProvider
    {
        private readonly ITenantDbSettingsStorage _storage;

        public DefaultDatabaseSettingsProvider(ITenantDbSettingsStorage storage)
        {
            _storage = storage;
            _tenantNamesToSettings = new Dictionary<TenantDescriptor, DatabaseSettings>();
        }

        /// <summary>
        /// A new list is built on each call, with the default settings always appended last, so it
        /// never comes back empty.
        /// </summary>
        public IReadOnlyList<DatabaseSettings> GetAllDatabaseSettings()
        {
            var result = _tenantNamesToSettings.Values.ToList();
            result.Add(DatabaseSettings.Default);
            return result;
        }

        public IReadOnlyDictionary<TenantDescriptor, DatabaseSettings> GetAllTenantsWithSettings()
        {
            return _tenantNamesToSettings;
        }

        /// <summary>
        /// Метод возвращает по переданному <paramref name="databaseSettings"/>, данные по Tenant-у
        /// </summary>
        /// <param name="databaseSettings">База данных</param>
        /// <returns>Возвращает экземпляр TenantDescriptor, для первого попавшегося текущего <paramref name="databaseSettings"/></returns>
        public TenantDescriptor GetTenantDescriptorByDatabaseSettings(DatabaseSettings databaseSettings)
        {
            // Any settings with schema "dbo" map to the default tenant without looking at the
            // dictionary.
            if (databaseSettings.SchemaName == DatabaseSettings.DefaultSchema)
                return TenantDescriptor.Default;

            return _tenantNamesToSettings
                .Where(p => p.Value.SchemaName == databaseSettings.SchemaName)
                .Select(p => p.Key)
                .First();
        }

        public DatabaseSettings GetDatabaseSettings(TenantDescriptor tenantDescriptor)
        {
            if (TryGetDatabaseSettings(tenantDescriptor, out var databaseSettings))
            {
                return databaseSettings;
            }

            throw new TenantDatabaseSettingsNotFoundException($"There are no database settings for {tenantDescriptor.TenantKind} '{tenantDescriptor.DomainName}'");
        }

        public bool TryGetDatabaseSettings(TenantDescriptor tenantDescriptor, out DatabaseSettings databaseSettings)
        {
            // Default tenants resolve without a lookup because they are never added to the
            // dictionary.
            if (IsDefault(tenantDescriptor))
            {
                databaseSettings = DatabaseSettings.Default;
                return true;
            }

            return _tenantNamesToSettings.TryGetValue(tenantDescriptor, out databaseSettings);
        }

        private static bool IsDefault(TenantDescriptor tenantDescriptor)
        {
            // Example: Main with domain "dbo", "", or "  " counts as default, while any other
            // tenant kind with domain "dbo" does not.
            return tenantDescriptor.TenantKind == TenantKind.Main && (
                tenantDescriptor.DomainName == DatabaseSettings.Default.SchemaName
                || string.IsNullOrWhiteSpace(tenantDescriptor.DomainName));
        }

        public void SetTenantsDatabaseSettings(IReadOnlyList<TenantDatabaseSettings> tenantsServiceDatabaseSettings)
        {
            // The dictionary is not cleared first, so tenants missing from the new list keep their
            // old in-memory settings.
            foreach (var settings in tenantsServiceDatabaseSettings)
            {
                if (IsDefault(settings.TenantDescriptor))
                    continue;
                _tenantNamesToSettings[settings.TenantDescriptor] = settings.DatabaseSettings;
            }
            // The full list, including any default tenants skipped above, is passed to storage.
            _storage.SetSettingsList(tenantsServiceDatabaseSettings);
        }

        public void AddTenantsDatabaseSettings(TenantDescriptor tenantDescriptor, DatabaseSettings databaseSettings)
        {
            if (!IsDefault(tenantDescriptor))
                _tenantNamesToSettings[tenantDescriptor] = databaseSettings;
            // Storage is appended even for a default tenant, which is skipped in memory.
            _storage.AppendSettings(new TenantDatabaseSettings(tenantDescriptor, databaseSettings));
        }

        public void RemoveTenantsDatabaseSettings(TenantDescriptor tenantDescriptor)
        {
            // Removing a missing key is a no-op. Storage is still called, and it throws if several
            // rows match.
            _tenantNamesToSettings.Remove(tenantDescriptor);
            _storage.RemoveSetting(tenantDescriptor);
        }

        private readonly Dictionary<TenantDescriptor, DatabaseSettings> _tenantNamesToSettings;
    }
}
