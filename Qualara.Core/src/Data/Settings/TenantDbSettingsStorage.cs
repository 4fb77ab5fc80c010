/*
 * Persists tenant database settings as entity rows. Every write runs in its own write scope and
 * transaction. The default tenant is never read from the database: it is served from a fixed
 * instance, and `GetAllSettings` adds it when no row covers it. Lookups match rows on domain name
 * plus tenant kind.
 */
using Qualara.Core.App;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Data.Session;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.Data.Settings
{
    internal class TenantDbSettingsStorage : ITenantDbSettingsStorage, ITenantDbSettingsReadStorage
    {
        private readonly IDbScopeContext _dbScopeContext;
        /// <summary>
        /// A public mutable field returned for the default tenant, separate from the static
        /// `TenantDatabaseSettings.Default`.
        /// </summary>
        public TenantDatabaseSettings Default = new(TenantDescriptor.Default, DatabaseSettings.Default);

        public TenantDbSettingsStorage(IDbScopeContext dbScopeContext)
        {
            _dbScopeContext = dbScopeContext;
        }

        public void SetSettingsList(IReadOnlyList<TenantDatabaseSettings> databaseSettingsList)
        {
            using var scope = _dbScopeContext.CreateWriteDbScope();

            var repository = scope.GetRepository<TenantDatabaseSettingsEntity>();

            using var transaction = scope.BeginTransaction();

            // All rows are loaded and keyed by descriptor. Rows whose descriptors compare equal
            // make `ToDictionary` throw.
            var entitiesDictionary = repository.Query().ToDictionary(it => it.ToTenantDatabaseSettings().TenantDescriptor);

            foreach (var setting in databaseSettingsList)
            {
                TenantDatabaseSettingsEntity entity;

                // Existing rows are updated in place and unknown tenants get new rows. Rows not in
                // the list are left untouched.
                if (entitiesDictionary.TryGetValue(setting.TenantDescriptor, out entity))
                {
                    entity.SetDatabaseSettings(setting.DatabaseSettings);
                }
                else
                {
                    entity = new TenantDatabaseSettingsEntity(setting);
                }

                repository.Save(entity);
            }

            transaction.Success();
        }

        public void AppendSettings(TenantDatabaseSettings databaseSettings)
        {
            using var scope = _dbScopeContext.CreateWriteDbScope();

            var repository = scope.GetRepository<TenantDatabaseSettingsEntity>();

            using var transaction = scope.BeginTransaction();

            var tenant = databaseSettings.TenantDescriptor;
            // Only the first matching row is updated, even if the domain and kind repeat.
            var entity = repository.Query().FirstOrDefault(it => it.TenantDomainName == tenant.DomainName && it.TenantKind == tenant.TenantKind);

            if (entity is not null)
            {
                entity.SetDatabaseSettings(databaseSettings.DatabaseSettings);
                repository.Save(entity);
            }
            else
            {
                repository.Save(new TenantDatabaseSettingsEntity(databaseSettings));
            }

            transaction.Success();
        }

        public IReadOnlyList<TenantDatabaseSettings> GetAllSettings()
        {
            using var scope = _dbScopeContext.CreateReadDbScope();

            var repository = scope.GetRepository<TenantDatabaseSettingsEntity>();

            var res = repository.Query().ToList().Select(entity => entity.ToTenantDatabaseSettings()).ToList();
            // If no row's domain name equals "dbo", the default tenant settings are appended, so
            // the list always covers the default schema.
            if (res.All(s => s.TenantDescriptor.DomainName != DatabaseSettings.DefaultSchema))
            {
                res.Add(TenantDatabaseSettings.Default);
            }
            return res;
        }

        public TenantDatabaseSettings GetSettings(TenantDescriptor tenantDescriptor)
        {
            // The default tenant is answered from the field without opening a scope.
            if (Equals(tenantDescriptor, TenantDescriptor.Default))
                return Default;

            TenantDatabaseSettingsEntity res;
            // The lookup runs inside a write scope and transaction, which are committed via
            // `Success` before returning.
            using (var scope = _dbScopeContext.CreateWriteDbScope())
            {
                var repository = scope.GetRepository<TenantDatabaseSettingsEntity>();

                using var transaction = scope.BeginTransaction();

                res = repository.Query().Where(it => it.TenantKind == tenantDescriptor.TenantKind && it.TenantDomainName == tenantDescriptor.DomainName)
                    .FirstOrDefault();

                transaction.Success();
            }

            // Returns null when no row matches.
            return res?.ToTenantDatabaseSettings();
        }

        public bool RemoveSetting(TenantDescriptor tenantDescriptor)
        {
            using var scope = _dbScopeContext.CreateWriteDbScope();

            var repository = scope.GetRepository<TenantDatabaseSettingsEntity>();

            using var transaction = scope.BeginTransaction();

            var foundedDatabaseSettings = repository.Query().Where(setting => setting.TenantDomainName == tenantDescriptor.DomainName)
                .Where(setting => setting.TenantKind == tenantDescriptor.TenantKind)
                .ToList();

            // Returns false with nothing deleted, so repeated removals do not fail.
            if (foundedDatabaseSettings.Count == 0)
            {
                // Already removed
                transaction.Success();
                return false;
            }

            if (foundedDatabaseSettings.Count == 1)
            {
                repository.Delete(foundedDatabaseSettings[0]);
                transaction.Success();
                return true;
            }

            // With several matching rows nothing is deleted. Because `Success` is never reached,
            // the exception leaves this transaction uncommitted.
            throw new System.InvalidOperationException($"Multiple matches for {tenantDescriptor}");
        }
    }
}
