using System.Collections.Generic;
using Qualara.Core.Contract.Requests;
using Qualara.Core.Contract.Service.System;
using Qualara.Core.Data.Settings;

namespace Qualara.Core.Data
{
	/// <summary>
	///     Сервис для работы с базами данных.
	/// </summary>
	public interface IDatabaseMaintenanceService
	{
		/// <summary>
		///     Удаляет базу данных.
		/// </summary>
		void DeleteDatabase();

		/// <summary>
		///     Накатывает миграции на базы данных тенантов из списка databaseSettings, а для тенантов с неполными базами,
		///     копирует схему базы шаблонного тенанта.
		/// </summary>
		/// <param name="databaseSettingsList">Настройки баз данных тенантов.</param>
		/// <param name="tenantsWithIncompleteDbs">Список дескрипторов тенантов с неполными базами.</param>
		List<TenantMigrationResult> MigrateTenantsAndCopySchemas(IReadOnlyList<TenantDatabaseSettings> databaseSettingsList,
			IReadOnlyList<TenantSchemaInfo> tenantsWithIncompleteDbs);

		/// <summary>
		/// Накатывает на базу тенанта миграции, которых нет в схеме.
		/// </summary>
		void MigrateTenant(TenantDatabaseSettings databaseSettings);
	}
}
