using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Qualara.Core.Contract.Extensions;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// Base class for every PowerBI sync entity. Each entity reads from Sapera and writes
	/// into Azure SQL, either by bulk-copying into a temp staging table and merging or
	/// inserting into the real table, or by fully replacing the target table.
	/// </summary>
	internal abstract class BasePowerBiSync
	{
		protected readonly PowerBiSyncContext Ctx;
		protected readonly SyncStateManager StateManager;

		/// <summary>Logical entity/state name, e.g. "fct_entries".</summary>
		public abstract string EntityName { get; }

		/// <summary>Runs the sync and returns the number of rows affected.</summary>
		public abstract int Sync();

		protected BasePowerBiSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
		{
			Ctx = ctx;
			StateManager = stateManager;
		}

		/// <summary>
		/// Cleanup for partial syncs — does nothing by default; entities may override it.
		/// </summary>
		public virtual void CleanupPartialSync(DateTimeOffset failedSyncStartedAt) { }

		// ---- logging ----

		protected void Log(string message) => Ctx.ReportProgress?.Invoke("  " + message);

		protected string SinceText(DateTimeOffset lastSync) =>
			lastSync == DateTimeOffset.MinValue ? "full sync" : $"since {lastSync:yyyy-MM-dd HH:mm}";

		// ---- connections ----

		protected SqlConnection OpenSapera() { var c = new SqlConnection(Ctx.SaperaConnectionString); c.Open(); return c; }
		protected SqlConnection OpenAzureSql() { var c = new SqlConnection(Ctx.AzureSqlConnectionString); c.Open(); return c; }

		// ---- Azure SQL side: staging / merge ----

		/// <summary>
		/// Bulk-copies <paramref name="staging"/> into a temp table on Azure SQL, then MERGEs
		/// into <paramref name="targetTable"/> matching on <paramref name="keyColumn"/>.
		/// Returns the number of rows staged.
		/// </summary>
		protected int BulkUpsert(SqlConnection azureConn, DataTable staging, string targetTable, string keyColumn)
		{
			// Temp table names are per connection, so two entities on separate connections can
			// share a target name without clashing; on the same connection a leftover from a
			// failed run would make CREATE fail.
			var temp = "#staging_" + targetTable;
			Execute(azureConn, BuildCreateTempTableSql(temp, staging));

			using (var bulk = new SqlBulkCopy(azureConn))
			{
				bulk.DestinationTableName = temp;
				bulk.BulkCopyTimeout = 300;
				foreach (DataColumn col in staging.Columns) bulk.ColumnMappings.Add(col.ColumnName, col.ColumnName);
				bulk.WriteToServer(staging);
			}

			var keyIdx = staging.Columns.IndexOf(keyColumn);
			var keyList = new List<int>(staging.Rows.Count);
			// The key column must hold non-null ints; a DBNull or other type throws an
			// InvalidCastException before any merge runs.
			foreach (DataRow r in staging.Rows) keyList.Add((int)r[keyIdx]);

			// Merge in batches of 2000 to avoid loading everything into a single IN clause.
			const int batchSize = 2000;
			// Keys are pasted as literal integers, not parameters, which avoids the per-command
			// parameter cap; with 4500 keys this runs three MERGEs of 2000, 2000 and 500.
			for (var i = 0; i < keyList.Count; i += batchSize)
			{
				var batch = keyList.GetRange(i, Math.Min(batchSize, keyList.Count - i));
				var mergeSql = BuildBatchedMergeSql(temp, targetTable, keyColumn, staging,
					string.Join(",", batch));
				Execute(azureConn, mergeSql);
			}
			Execute(azureConn, "DROP TABLE IF EXISTS " + temp);
			return staging.Rows.Count;
		}

		/// <summary>
		/// Bulk-copies <paramref name="staging"/> into a temp table on Azure SQL, then MERGEs
		/// into <paramref name="targetTable"/> using a composite key from
		/// <paramref name="keyColumns"/> (e.g. record_id AND column_id for dim_field_value).
		/// Existing rows are updated; new ones are inserted. The target table is NOT
		/// truncated, so rows absent from this batch are preserved.
		/// </summary>
		protected int BulkUpsertComposite(SqlConnection azureConn, DataTable staging,
			string targetTable, params string[] keyColumns)
		{
			// Unlike BulkUpsert, an empty staging set returns before any temp table is created.
			if (staging.Rows.Count == 0) return 0;

			var temp = "#staging_" + targetTable;
			Execute(azureConn, BuildCreateTempTableSql(temp, staging));

			using (var bulk = new SqlBulkCopy(azureConn))
			{
				bulk.DestinationTableName = temp;
				bulk.BulkCopyTimeout = 300;
				foreach (DataColumn col in staging.Columns) bulk.ColumnMappings.Add(col.ColumnName, col.ColumnName);
				bulk.WriteToServer(staging);
			}

			// One MERGE over the whole temp table; duplicate composite keys within staging make
			// MERGE fail when they match an existing target row.
			Execute(azureConn, BuildCompositeMergeSql(temp, targetTable, keyColumns, staging));
			Execute(azureConn, "DROP TABLE IF EXISTS " + temp);
			return staging.Rows.Count;
		}

		/// <summary>
		/// Bulk-copies <paramref name="staging"/> into a temp table on Azure SQL, then
		/// INSERTs NEW rows into <paramref name="targetTable"/> — rows whose
		/// <paramref name="keyColumn"/> does not already exist in the target. Existing rows
		/// are left UNTOUCHED (no UPDATE).
		/// </summary>
		protected int BulkInsertNew(SqlConnection azureConn, DataTable staging, string targetTable, string keyColumn)
		{
			if (staging.Rows.Count == 0) return 0;

			var temp = "#staging_" + targetTable;
			Execute(azureConn, BuildCreateTempTableSql(temp, staging));

			using (var bulk = new SqlBulkCopy(azureConn))
			{
				bulk.DestinationTableName = temp;
				bulk.BulkCopyTimeout = 300;
				foreach (DataColumn col in staging.Columns) bulk.ColumnMappings.Add(col.ColumnName, col.ColumnName);
				bulk.WriteToServer(staging);
			}

			var keyIdx = staging.Columns.IndexOf(keyColumn);
			var keyList = new List<int>(staging.Rows.Count);
			foreach (DataRow r in staging.Rows) keyList.Add((int)r[keyIdx]);

			const int batchSize = 2000;
			for (var i = 0; i < keyList.Count; i += batchSize)
			{
				var batch = keyList.GetRange(i, Math.Min(batchSize, keyList.Count - i));
				var idList = string.Join(",", batch);

				// INSERT ... SELECT with NOT EXISTS — never updates existing rows.
				var insertSql =
					$@"
				INSERT INTO {targetTable} ({ColumnList(staging)})
				SELECT {ColumnList(staging)} FROM {temp} s
				WHERE s.[{keyColumn}] IN ({idList})
				AND NOT EXISTS (SELECT 1 FROM {targetTable} t WHERE t.[{keyColumn}] = s.[{keyColumn}])";
				Execute(azureConn, insertSql);
			}

			Execute(azureConn, "DROP TABLE IF EXISTS " + temp);
			return staging.Rows.Count;
		}

		/// <summary>
		/// Replaces ALL detail rows for the given parent keys, then bulk-inserts the new
		/// set. Designed for line-item tables (e.g. fct_order_lines) keyed by
		/// <paramref name="parentKeyColumn"/>: rows whose parent is NOT in
		/// <paramref name="staging"/> are left untouched; rows whose parent IS present have
		/// all their children deleted and re-inserted from this batch. This allows
		/// line-level deletes to propagate correctly without TRUNCATE.
		/// </summary>
		protected int BulkReplaceLines(SqlConnection azureConn, DataTable staging,
			string targetTable, string parentKeyColumn)
		{
			if (staging.Rows.Count == 0) return 0;

			// Parent keys are deduplicated so each parent is deleted once; with 2500 distinct
			// parents this issues DELETEs of 1000, 1000 and 500 parameters, under SQL Server's
			// limit of 2100 parameters per command.
			var parentKeys = new HashSet<object>();
			foreach (DataRow r in staging.Rows) parentKeys.Add(r[parentKeyColumn]);
			var parentList = new List<object>(parentKeys);

			for (var i = 0; i < parentList.Count; i += 1000)
			{
				var batch = parentList.GetRange(i, Math.Min(1000, parentList.Count - i));
				var paramNames = new string[batch.Count];
				using var cmd = new SqlCommand { Connection = azureConn, CommandTimeout = 300 };
				for (var j = 0; j < batch.Count; j++)
				{
					paramNames[j] = $"@p{j}";
					// A null parent key becomes a DBNull parameter, and IN never matches NULL, so
					// existing rows with a null parent are not deleted.
					cmd.Parameters.AddWithValue(paramNames[j], batch[j] ?? DBNull.Value);
				}
				cmd.CommandText = $"DELETE FROM {targetTable} WHERE {parentKeyColumn} IN ({string.Join(",", paramNames)})";
				cmd.ExecuteNonQuery();
			}

			// Deletes and the bulk insert are not wrapped in a transaction; a failure after the
			// deletes leaves those parents with no lines until the next run.
			using (var bulk = new SqlBulkCopy(azureConn))
			{
				bulk.DestinationTableName = targetTable;
				bulk.BulkCopyTimeout = 300;
				foreach (DataColumn col in staging.Columns) bulk.ColumnMappings.Add(col.ColumnName, col.ColumnName);
				bulk.WriteToServer(staging);
			}

			return staging.Rows.Count;
		}

		/// <summary>
		/// Appends every row of <paramref name="staging"/> to <paramref name="targetTable"/> —
		/// no MERGE.
		/// </summary>
		protected int BulkAppend(SqlConnection azureConn, DataTable staging, string targetTable)
		{
			if (staging.Rows.Count == 0) return 0;

			using var bulk = new SqlBulkCopy(azureConn);
			bulk.DestinationTableName = targetTable;
			bulk.BulkCopyTimeout = 300;
			foreach (DataColumn col in staging.Columns) bulk.ColumnMappings.Add(col.ColumnName, col.ColumnName);
			bulk.WriteToServer(staging);
			return staging.Rows.Count;
		}

		/// <summary>
		/// Wipes and re-loads <paramref name="targetTable"/> with the rows of a small
		/// reference/dimension table — used for lookups that are never incremental.
		/// </summary>
		protected int BulkReplace(SqlConnection azureConn, DataTable staging, string targetTable)
		{
			// TRUNCATE runs before the load and outside a transaction, so a failed bulk copy
			// leaves the table empty; readers can also see it empty during the load.
			Execute(azureConn, "TRUNCATE TABLE " + targetTable);
			using var bulk = new SqlBulkCopy(azureConn);
			bulk.DestinationTableName = targetTable;
			bulk.BulkCopyTimeout = 300;
			foreach (DataColumn col in staging.Columns) bulk.ColumnMappings.Add(col.ColumnName, col.ColumnName);
			bulk.WriteToServer(staging);
			return staging.Rows.Count;
		}

		// ---- fully qualified name / tenant filter helpers ----

		/// <summary>Fully qualified Sapera table name: [Platform#Branch#Module].[Tenant_{id}].[Table].</summary>
		protected string T(string module, string table) =>
			$"[Qualara#{Ctx.SaperaPlatform}#{Ctx.SaperaBranch}#{module}].[Tenant_{Ctx.SaperaTenantId}].[{table}]";

		/// <summary>
		/// SQL expression for the LOCAL (Sapera-server-timezone) calendar date of a
		/// DATETIMEOFFSET column — see <see cref="PowerBiSyncContext.ServerTimeZoneId"/>.
		/// </summary>
		protected string ServerDate(string datetimeOffsetExpr) =>
			$"CAST({datetimeOffsetExpr} AT TIME ZONE '{Ctx.ServerTimeZoneId}' AS DATE)";

		/// <summary>WHERE-clause fragment limiting to the configured OU set.</summary>
		protected string OuFilter(string qualifiedColumnName) =>
			$"AND {qualifiedColumnName} IN ({string.Join(",", Ctx.AccessibleOuIds)})";

		// ---- SQL Server helpers ----

		protected static void Execute(SqlConnection conn, string sql)
		{
			using var cmd = new SqlCommand(sql, conn) { CommandTimeout = 300 };
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Deletes Azure rows by integer id in batches of 2000 using parameterized SQL.
		/// Returns the total number of rows deleted.
		/// </summary>
		protected int DeleteInAzureByIds(string targetTable, string keyColumn, List<int> ids)
		{
			var totalDeleted = 0;
			using var azureConn = OpenAzureSql();

			// Batches of 2000 int parameters stay under SQL Server's limit of 2100 parameters per
			// command; an empty id list runs no command and returns 0.
			foreach (var batch in ids.Split(2000))
			{
				var paramNames = new string[batch.Count];
				using var cmd = new SqlCommand { Connection = azureConn, CommandTimeout = 300 };
				for (var j = 0; j < batch.Count; j++)
				{
					paramNames[j] = $"@p{j}";
					cmd.Parameters.Add(paramNames[j], SqlDbType.Int).Value = batch[j];
				}
				cmd.CommandText = $"DELETE FROM {targetTable} WHERE {keyColumn} IN ({paramNames.AsJoinedString(null, ",")})";
				totalDeleted += cmd.ExecuteNonQuery();
			}
			return totalDeleted;
		}

		protected static void LoadByOrdinal(DataTable target, SqlDataReader reader)
		{
			while (reader.Read())
			{
				var row = target.NewRow();
				for (var i = 0; i < target.Columns.Count; i++)
					row[i] = reader.IsDBNull(i) ? DBNull.Value : reader.GetValue(i);
				target.Rows.Add(row);
			}
		}

		protected static object DbVal(object value) => value ?? DBNull.Value;

		/// <summary>
		/// Fetches (id, include_in_revenue_override, include_in_db_override) rows from
		/// <paramref name="overridesSql"/>, stages them in a temp table, and updates
		/// <paramref name="targetTable"/> with the two flag columns. Runs only once per
		/// <paramref name="stateName"/>; on a full sync only the state is recorded.
		/// </summary>
		protected void BackfillEntryOverridesOnce(string stateName, string overridesSql, string targetTable, bool isFullSync)
		{
			// Any recorded state for stateName means the backfill already ran; MinValue means
			// never.
			if (StateManager.GetLastSyncAt(stateName) > DateTimeOffset.MinValue) return;

			// A full sync reloads the target table, so only the state is recorded and no backfill
			// is needed.
			if (!isFullSync)
			{
				Log("Backfilling action code revenue/DB flags on " + targetTable + " (one-time)...");
				var overrideList = new DataTable();
				overrideList.Columns.Add("id", typeof(int));
				overrideList.Columns.Add("include_in_revenue_override", typeof(bool));
				overrideList.Columns.Add("include_in_db_override", typeof(bool));

				using (var saperaConn = OpenSapera())
				using (var cmd = new SqlCommand(overridesSql, saperaConn) { CommandTimeout = 600 })
				using (var reader = cmd.ExecuteReader())
				{
					// Columns are taken by position, so overridesSql must select id, revenue flag
					// and db flag in that order.
					LoadByOrdinal(overrideList, reader);
				}

				if (overrideList.Rows.Count > 0)
				{
					using var azure = OpenAzureSql();
					Execute(azure,
						"CREATE TABLE #staging_entry_overrides (" +
						"id INT NOT NULL PRIMARY KEY, " +
						"include_in_revenue_override BIT NULL, " +
						"include_in_db_override BIT NULL)");
					using (var bulk = new SqlBulkCopy(azure))
					{
						bulk.DestinationTableName = "#staging_entry_overrides";
						bulk.BulkCopyTimeout = 600;
						bulk.ColumnMappings.Add("id", "id");
						bulk.ColumnMappings.Add("include_in_revenue_override", "include_in_revenue_override");
						bulk.ColumnMappings.Add("include_in_db_override", "include_in_db_override");
						bulk.WriteToServer(overrideList);
					}
					// Only rows already present in targetTable are updated; overrides for ids not
					// yet synced are dropped.
					Execute(azure,
						$@"UPDATE f SET f.include_in_revenue_override = t.include_in_revenue_override,
					f.include_in_db_override = t.include_in_db_override
					FROM {targetTable} f
					JOIN {"#staging_entry_overrides"} t ON t.id = f.id");
					Execute(azure, "DROP TABLE IF EXISTS #staging_entry_overrides");
				}
				Log($"  {overrideList.Rows.Count} entries with action code flags.");
			}
			// State is set even when nothing was fetched, so the backfill never repeats for this
			// stateName.
			StateManager.SetLastSyncAt(stateName, DateTimeOffset.UtcNow);
		}

		private static string BuildCreateTempTableSql(string tempTable, DataTable schema)
		{
			var sb = new StringBuilder();
			foreach (DataColumn col in schema.Columns)
			{
				if (sb.Length > 0) sb.Append(", ");
				// Types come from the DataColumn CLR type via MapSqlType, so the temp table must
				// accept every value staged from the DataTable.
				sb.Append($"[{col.ColumnName}] {MapSqlType(col)}");
			}
			return $"CREATE TABLE {tempTable} ({sb})";
		}

		private static string BuildMergeSql(string source, string target, string key, DataTable schema)
		{
			var setClause = new StringBuilder();
			var insertCols = new StringBuilder();
			var insertVals = new StringBuilder();
			foreach (DataColumn col in schema.Columns)
			{
				if (col.ColumnName == key) continue;
				if (setClause.Length > 0) { setClause.Append(", "); insertCols.Append(", "); insertVals.Append(", "); }
				setClause.Append($"target.[{col.ColumnName}] = source.[{col.ColumnName}]");
				insertCols.Append($"[{col.ColumnName}]");
				insertVals.Append($"source.[{col.ColumnName}]");
			}

			return $@"
			MERGE {target} AS target
			USING {source} AS source ON target.[{key}] = source.[{key}]
			WHEN MATCHED THEN UPDATE SET {setClause}
			WHEN NOT MATCHED BY TARGET THEN INSERT ([{key}], {insertCols}) VALUES (source.[{key}], {insertVals});";
		}

		/// <summary>
		/// Like <see cref="BuildMergeSql"/>, but scoped to a specific id list (WHERE clause).
		/// Used to merge in batches and avoid single-IN-clause limits.
		/// </summary>
		private static string BuildBatchedMergeSql(string source, string target, string key,
			DataTable schema, string idList)
		{
			var setClause = new StringBuilder();
			var insertCols = new StringBuilder();
			var insertVals = new StringBuilder();
			foreach (DataColumn col in schema.Columns)
			{
				if (col.ColumnName == key) continue;
				if (setClause.Length > 0) { setClause.Append(", "); insertCols.Append(", "); insertVals.Append(", "); }
				setClause.Append($"target.[{col.ColumnName}] = source.[{col.ColumnName}]");
				insertCols.Append($"[{col.ColumnName}]");
				insertVals.Append($"source.[{col.ColumnName}]");
			}

			return $@"
			MERGE {target} AS target
			USING (SELECT * FROM {source} WHERE [{key}] IN ({idList})) AS source ON target.[{key}] = source.[{key}]
			WHEN MATCHED THEN UPDATE SET {setClause}
			WHEN NOT MATCHED BY TARGET THEN INSERT ([{key}], {insertCols}) VALUES (source.[{key}], {insertVals});";
		}

		/// <summary>
		/// MERGE with a composite join key — every column in <paramref name="keyColumns"/> must
		/// match for a row to update. Used for tables where a single id is not unique on its own
		/// (e.g. dim_field_value has one row per record/column pair).
		/// </summary>
		private static string BuildCompositeMergeSql(string source, string target,
			string[] keyColumns, DataTable schema)
		{
			var keySet = new HashSet<string>(keyColumns, StringComparer.OrdinalIgnoreCase);

			var joinPredicate = new StringBuilder();
			foreach (var k in keyColumns)
			{
				if (joinPredicate.Length > 0) joinPredicate.Append(" AND ");
				joinPredicate.Append($"target.[{k}] = source.[{k}]");
			}

			var setClause = new StringBuilder();
			var insertCols = new StringBuilder();
			var insertVals = new StringBuilder();
			foreach (DataColumn col in schema.Columns)
			{
				if (insertCols.Length > 0) { insertCols.Append(", "); insertVals.Append(", "); }
				insertCols.Append($"[{col.ColumnName}]");
				insertVals.Append($"source.[{col.ColumnName}]");

				// Key columns go into the INSERT list but are skipped from SET, since matched rows
				// already hold equal key values.
				if (keySet.Contains(col.ColumnName)) continue;
				if (setClause.Length > 0) setClause.Append(", ");
				setClause.Append($"target.[{col.ColumnName}] = source.[{col.ColumnName}]");
			}

			return $@"
			MERGE {target} AS target
			USING {source} AS source ON {joinPredicate}
			WHEN MATCHED THEN UPDATE SET {setClause}
			WHEN NOT MATCHED BY TARGET THEN INSERT ({insertCols}) VALUES ({insertVals});";
		}

		private static string ColumnList(DataTable schema)
		{
			var sb = new StringBuilder();
			foreach (DataColumn col in schema.Columns)
			{
				if (sb.Length > 0) sb.Append(", ");
				sb.Append($"[{col.ColumnName}]");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Like <see cref="BulkUpsert"/>, but streams rows directly from an already-open
		/// <paramref name="reader"/> into the staging table instead of requiring a pre-loaded
		/// DataTable. Returns the number of rows staged.
		/// </summary>
		protected int BulkUpsertFromReader(SqlConnection azureConn, SqlDataReader reader,
			DataTable schema, string targetTable, string keyColumn)
		{
			var temp = "#staging_" + targetTable;
			Execute(azureConn, BuildCreateTempTableSql(temp, schema));

			using (var bulk = new SqlBulkCopy(azureConn))
			{
				bulk.DestinationTableName = temp;
				bulk.BulkCopyTimeout = 600;
				// Columns map by ordinal, so the reader's column order must match schema; names in
				// schema only name the destination columns.
				for (var i = 0; i < schema.Columns.Count; i++) bulk.ColumnMappings.Add(i, schema.Columns[i].ColumnName);
				bulk.WriteToServer(reader);
			}

			var keyList = new List<int>();
			// Keys are read back from the temp table because a streamed reader cannot be
			// enumerated a second time.
			using (var cmd = new SqlCommand("SELECT [" + keyColumn + "] FROM " + temp, azureConn) { CommandTimeout = 60 })
			using (var r = cmd.ExecuteReader())
			{
				while (r.Read()) keyList.Add(r.GetInt32(0));
			}

			const int batchSize = 2000;
			for (var i = 0; i < keyList.Count; i += batchSize)
			{
				var batch = keyList.GetRange(i, Math.Min(batchSize, keyList.Count - i));
				Execute(azureConn, BuildBatchedMergeSql(temp, targetTable, keyColumn, schema, string.Join(",", batch)));
			}

			Execute(azureConn, "DROP TABLE IF EXISTS " + temp);
			// The count is rows staged, not rows changed in the target.
			return keyList.Count;
		}

		/// <summary>
		/// Same as <see cref="BulkUpsertFromReader"/>, but also returns the staged key ids
		/// so the caller knows which rows this run touched.
		/// </summary>
		protected (int Count, List<int> Ids) BulkUpsertFromReaderWithIds(SqlConnection azureConn, SqlDataReader reader,
			DataTable schema, string targetTable, string keyColumn)
		{
			var temp = "#staging_" + targetTable;
			Execute(azureConn, BuildCreateTempTableSql(temp, schema));

			using (var bulk = new SqlBulkCopy(azureConn))
			{
				bulk.DestinationTableName = temp;
				bulk.BulkCopyTimeout = 600;
				for (var i = 0; i < schema.Columns.Count; i++) bulk.ColumnMappings.Add(i, schema.Columns[i].ColumnName);
				bulk.WriteToServer(reader);
			}

			var keyList = new List<int>();
			using (var cmd = new SqlCommand("SELECT [" + keyColumn + "] FROM " + temp, azureConn) { CommandTimeout = 60 })
			using (var r = cmd.ExecuteReader())
			{
				while (r.Read()) keyList.Add(r.GetInt32(0));
			}

			const int batchSize = 2000;
			for (var i = 0; i < keyList.Count; i += batchSize)
			{
				var batch = keyList.GetRange(i, Math.Min(batchSize, keyList.Count - i));
				Execute(azureConn, BuildBatchedMergeSql(temp, targetTable, keyColumn, schema, string.Join(",", batch)));
			}

			Execute(azureConn, "DROP TABLE IF EXISTS " + temp);
			return (keyList.Count, keyList);
		}

		/// <summary>
		/// Streaming variant of <see cref="BulkInsertNew"/> — appends NEW rows from
		/// <paramref name="reader"/> (rows whose <paramref name="keyColumn"/> is not already in
		/// <paramref name="targetTable"/>) instead of a pre-loaded DataTable.
		/// </summary>
		protected int BulkInsertNewFromReader(SqlConnection azureConn, SqlDataReader reader,
			DataTable schema, string targetTable, string keyColumn)
		{
			var temp = "#staging_" + targetTable;
			Execute(azureConn, BuildCreateTempTableSql(temp, schema));

			using (var bulk = new SqlBulkCopy(azureConn))
			{
				bulk.DestinationTableName = temp;
				bulk.BulkCopyTimeout = 600;
				for (var i = 0; i < schema.Columns.Count; i++) bulk.ColumnMappings.Add(i, schema.Columns[i].ColumnName);
				bulk.WriteToServer(reader);
			}

			var keyList = new List<int>();
			using (var cmd = new SqlCommand("SELECT [" + keyColumn + "] FROM " + temp, azureConn) { CommandTimeout = 60 })
			using (var r = cmd.ExecuteReader())
			{
				while (r.Read()) keyList.Add(r.GetInt32(0));
			}

			const int batchSize = 2000;
			for (var i = 0; i < keyList.Count; i += batchSize)
			{
				var batch = keyList.GetRange(i, Math.Min(batchSize, keyList.Count - i));
				var idList = string.Join(",", batch);

				var insertSql =
					$@"
				INSERT INTO {targetTable} ({ColumnList(schema)})
				SELECT {ColumnList(schema)} FROM {temp} s
				WHERE s.[{keyColumn}] IN ({idList})
				AND NOT EXISTS (SELECT 1 FROM {targetTable} t WHERE t.[{keyColumn}] = s.[{keyColumn}])";
				Execute(azureConn, insertSql);
			}

			Execute(azureConn, "DROP TABLE IF EXISTS " + temp);
			return keyList.Count;
		}

		/// <summary>
		/// Streaming variant of <see cref="BulkReplace"/> — wipes <paramref name="targetTable"/>
		/// and reloads it from <paramref name="reader"/>. Returns the row count actually written
		/// (read back from Azure SQL after the load, since a streaming reader's row count isn't
		/// known without re-running the source query).
		/// </summary>
		protected int BulkReplaceFromReader(SqlConnection azureConn, SqlDataReader reader,
			DataTable schema, string targetTable, Action<long> onProgress = null)
		{
			Execute(azureConn, "TRUNCATE TABLE " + targetTable);
			using (var bulk = new SqlBulkCopy(azureConn))
			{
				bulk.DestinationTableName = targetTable;
				bulk.BulkCopyTimeout = 600;
				for (var i = 0; i < schema.Columns.Count; i++) bulk.ColumnMappings.Add(i, schema.Columns[i].ColumnName);

				if (onProgress != null)
				{
					// Progress is reported every 250,000 rows copied; smaller loads never raise
					// the event.
					bulk.NotifyAfter = 250_000;
					bulk.SqlRowsCopied += (_, e) => onProgress(e.RowsCopied);
				}

				bulk.WriteToServer(reader);

				// The count is read from the target after the load; it fits in int because
				// COUNT(*) returns INT, and it overflows beyond about 2.1 billion rows.
				using var countCmd = new SqlCommand("SELECT COUNT(*) FROM " + targetTable, azureConn) { CommandTimeout = 60 };
				return (int)countCmd.ExecuteScalar()!;
			}
		}

		/// <summary>
		/// SQL type for a temp/target table column, derived from the DataColumn's CLR type.
		/// Every column is nullable; unknown types fall back to NVARCHAR.
		/// </summary>
		private static string MapSqlType(DataColumn col)
		{
			if (col.DataType == typeof(int)) return "INT NULL";
			if (col.DataType == typeof(long)) return "BIGINT NULL";
			if (col.DataType == typeof(decimal)) return "DECIMAL(28, 10) NULL";
			if (col.DataType == typeof(bool)) return "BIT NULL";
			// DateTime maps to DATE, so any time-of-day part is dropped in staging; full
			// timestamps need DateTimeOffset.
			if (col.DataType == typeof(DateTime)) return "DATE NULL";
			if (col.DataType == typeof(DateTimeOffset)) return "DATETIMEOFFSET NULL";
			if (col.DataType == typeof(byte)) return "TINYINT NULL";
			// MaxLength is -1 on an unset DataColumn, which gives NVARCHAR(MAX).
			return "NVARCHAR(" + (col.MaxLength > 0 ? col.MaxLength.ToString() : "MAX") + ") NULL";
		}
	}
}
