/*
 * Reports the current schema name and database settings, along with flags for blocked access and
 * for migration generation.
 */
using Qualara.Core.Data.Settings;

namespace Qualara.Core.Data
{
	public interface IDatabaseContext
	{
		string GetCurrentSchemaName();

		DatabaseSettings GetCurrentDatabaseSettings();

		bool IsAccessBlocked { get; }

		bool IsMigrationGenerationContext { get; }
	}
}
