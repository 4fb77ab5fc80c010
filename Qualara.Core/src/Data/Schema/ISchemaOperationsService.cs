namespace Qualara.Core.Data.Schema
{
	/// <summary>
	/// Schema-level operations addressed by schema name.
	/// </summary>
	public interface ISchemaOperationsService
	{
		/// <summary>
		/// Копирует в схему с именем targetSchemaName схему с именем sourceSchemaName,
		/// если схема с таким именем существует.
		/// </summary>
		void CopySchemaIfExists(string sourceSchemaName, string targetSchemaName);

		/// <summary>
		/// Удаляет схему с именем schemaName.
		/// </summary>
		void DropSchema(string schemaName);
	}
}
