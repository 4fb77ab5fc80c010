/*
 * Opens one connection and reads from it, one query after another, the company names, every user
 * table with its columns and the option catalog, then passes them with the connection's database
 * name to BcSchemaBuilder.Build. Each query's reader is disposed before the next query starts. A
 * SqlException from the company or option query gives an empty result, so a database without those
 * tables still yields its tables. A failure in the table query is not caught and reaches the
 * caller.
 */
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// Reads a Business Central (or NAV) SQL database's shape: its companies, every user table with its row count and
/// columns (type, length, nullability, primary-key place), and the option codes from the object metadata — from the
/// application database when BC keeps the application apart from the tenant.
/// </summary>
public static class SqlServerSchemaReader
{
    /// <summary>
    /// Set as CommandTimeout on every query here.
    /// </summary>
    private const int TimeoutSeconds = 120;

    public static async Task<SourceSchema> ReadAsync(string connectionString, CancellationToken cancellationToken, string? applicationDatabase = null)
    {
        await using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync(cancellationToken);

        var companies = await TryReadListAsync(connection, "SELECT [Name] FROM [dbo].[Company] ORDER BY [Name]", cancellationToken);
        var tables = await ReadTablesAsync(connection, cancellationToken);
        var options = await ReadOptionsAsync(connection, applicationDatabase, cancellationToken);
        return BcSchemaBuilder.Build(connection.Database, tables, companies, options);
    }

    private static async Task<IReadOnlyList<RawTable>> ReadTablesAsync(SqlConnection connection, CancellationToken cancellationToken)
    {
        // Returns one row per column, sorted by schema, table and column id, so each table's rows
        // come together. Row counts add up only partitions of the heap (0) or clustered index (1),
        // so extra indexes do not multiply them. key_ordinal is null for a column outside the
        // primary key or in a table without one.
        const string sql = """
            SELECT s.name, t.name, ISNULL(rc.row_count, 0), c.name, ty.name, c.max_length, c.is_nullable, ic.key_ordinal
            FROM sys.tables t
            JOIN sys.schemas s ON s.schema_id = t.schema_id
            JOIN sys.columns c ON c.object_id = t.object_id
            JOIN sys.types ty ON ty.user_type_id = c.user_type_id
            OUTER APPLY (SELECT SUM(p.rows) AS row_count FROM sys.partitions p WHERE p.object_id = t.object_id AND p.index_id IN (0, 1)) rc
            LEFT JOIN sys.indexes i ON i.object_id = t.object_id AND i.is_primary_key = 1
            LEFT JOIN sys.index_columns ic ON ic.object_id = i.object_id AND ic.index_id = i.index_id AND ic.column_id = c.column_id AND ic.key_ordinal > 0
            WHERE t.is_ms_shipped = 0
            ORDER BY s.name, t.name, c.column_id
            """;
        var tables = new List<RawTable>();
        await using var command = new SqlCommand(sql, connection) { CommandTimeout = TimeoutSeconds };
        await using var reader = await command.ExecuteReaderAsync(cancellationToken);
        // These hold the table being gathered; a change of schema or table name finishes it and
        // starts the next.
        string? schema = null, name = null;
        long rows = 0;
        var columns = new List<RawColumn>();
        while (await reader.ReadAsync(cancellationToken))
        {
            var rowSchema = reader.GetString(0);
            var rowTable = reader.GetString(1);
            if (rowSchema != schema || rowTable != name)
            {
                // Name is null only before the first row, so nothing is added then.
                if (name != null) tables.Add(new RawTable(schema!, name, rows, columns));
                (schema, name, rows, columns) = (rowSchema, rowTable, Convert.ToInt64(reader.GetValue(2)), new List<RawColumn>());
            }
            // max_length is in bytes, with -1 for (max) types, and the key place stays null when
            // the column is not in the primary key.
            columns.Add(new RawColumn(reader.GetString(3), reader.GetString(4), reader.GetInt16(5), reader.GetBoolean(6),
                reader.IsDBNull(7) ? null : Convert.ToInt32(reader.GetValue(7))));
        }
        // Adds the last table, since no later row triggers it; with no rows the list stays empty.
        if (name != null) tables.Add(new RawTable(schema!, name, rows, columns));
        return tables;
    }

    /// <summary>
    /// The option catalog from the table, table-extension, enum and enum-extension objects of [Object Metadata]; an
    /// empty catalog when the database has none (or it cannot be read), so option fields then show their numbers.
    /// </summary>
    private static async Task<BcOptionCatalog> ReadOptionsAsync(SqlConnection connection, string? applicationDatabase, CancellationToken cancellationToken)
    {
        // Brackets the application database name and doubles any ']', so App]Db becomes
        // [App]]Db].; a blank name leaves the query on the connection's own database.
        var database = string.IsNullOrWhiteSpace(applicationDatabase) ? "" : $"[{applicationDatabase.Replace("]", "]]")}].";
        var sql = $"""
            SELECT [Object Type], [Object ID], [Metadata]
            FROM {database}[dbo].[Object Metadata]
            WHERE [Object Type] IN ({BcOptionCatalog.TableObjectType}, {BcOptionCatalog.TableExtensionObjectType}, {BcOptionCatalog.EnumObjectType}, {BcOptionCatalog.EnumExtensionObjectType})
            """;
        try
        {
            var objects = new List<BcMetadataObject>();
            await using var command = new SqlCommand(sql, connection) { CommandTimeout = TimeoutSeconds };
            await using var reader = await command.ExecuteReaderAsync(cancellationToken);
            while (await reader.ReadAsync(cancellationToken))
            {
                // Objects with null metadata are skipped rather than passed to the catalog
                // builder.
                if (reader.IsDBNull(2)) continue;
                objects.Add(new BcMetadataObject(Convert.ToInt32(reader.GetValue(0)), Convert.ToInt32(reader.GetValue(1)), (byte[])reader.GetValue(2)));
            }
            return BcOptionCatalog.Build(objects);
        }
        catch (SqlException)
        {
            // Only SqlException is caught, for instance a missing metadata table or an unreachable
            // application database; other exception types reach the caller.
            return BcOptionCatalog.Empty;
        }
    }

    /// <summary>
    /// Returns the first column of each row as a string and is used here only for the company list.
    /// </summary>
    private static async Task<IReadOnlyList<string>> TryReadListAsync(SqlConnection connection, string sql, CancellationToken cancellationToken)
    {
        try
        {
            var values = new List<string>();
            await using var command = new SqlCommand(sql, connection) { CommandTimeout = TimeoutSeconds };
            await using var reader = await command.ExecuteReaderAsync(cancellationToken);
            while (await reader.ReadAsync(cancellationToken))
            {
                values.Add(reader.GetString(0));
            }
            return values;
        }
        catch (SqlException)
        {
            // Not a BC database (no Company table): every table is global.
            return [];
        }
    }
}
