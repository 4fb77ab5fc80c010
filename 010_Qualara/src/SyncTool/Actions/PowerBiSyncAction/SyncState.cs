using System;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction;

/// <summary>
/// Persisted state of one entity — its watermark plus the in-progress marker
/// used to detect a sync interrupted mid-way.
/// </summary>
internal readonly struct SyncRecord
{
	public DateTimeOffset LastSyncAt { get; init; }
	public DateTimeOffset? SyncStartedAt { get; init; }
	public string SyncStatus { get; init; }
}

/// <summary>
/// Reads and writes watermark state for incremental syncs.
///
/// State lives in a <c>sync_state</c> table inside the TARGET database itself.
/// </summary>
internal class SyncStateManager
{
	private readonly PowerBiSyncContext _ctx;

	public SyncStateManager(PowerBiSyncContext ctx) { _ctx = ctx; }

	/// <summary>
	/// Returns the last successful sync time for <paramref name="entityName"/>,
	/// minus a 30-second overlap, or DateTimeOffset.MinValue if there is none.
	/// </summary>
	public DateTimeOffset GetLastSyncAt(string entityName)
	{
		using var conn = OpenAzureSql();
		// Expects at most one row per entity_name; ExecuteScalar reads the first column of the
		// first row only.
		const string sql = "SELECT last_sync_at FROM sync_state WHERE entity_name = @entity";
		using var cmd = new SqlCommand(sql, conn);
		cmd.Parameters.Add("@entity", SqlDbType.VarChar, 50).Value = entityName;

		// Steps back 30 seconds so rows changed close to the previous watermark are read again.
		// Example: stored 12:00:30 gives 12:00:00. A missing row, a NULL, or a value within 30
		// seconds of MinValue yields MinValue, so the subtraction cannot underflow.
		return cmd.ExecuteScalar() is DateTimeOffset lastSyncAt && lastSyncAt > DateTimeOffset.MinValue.AddSeconds(30)
			? lastSyncAt.AddSeconds(-30)
			: DateTimeOffset.MinValue;
	}

	public void SetLastSyncAt(string entityName, DateTimeOffset at)
	{
		MarkDone(entityName, at);
	}

	/// <summary>
	/// Returns the stored watermark together with the in-progress marker
	/// (<see cref="SyncRecord.SyncStartedAt"/>/<see cref="SyncRecord.SyncStatus"/>).
	/// </summary>
	public SyncRecord GetSyncRecord(string entityName)
	{
		using var conn = OpenAzureSql();
		const string sql = "SELECT last_sync_at, sync_started_at, sync_status FROM sync_state WHERE entity_name = @entity";
		using var cmd = new SqlCommand(sql, conn);
		cmd.Parameters.Add("@entity", SqlDbType.VarChar, 50).Value = entityName;

		using var reader = cmd.ExecuteReader();
		// No row means the entity has never synced: MinValue watermark and status "ok", so nothing
		// looks interrupted.
		if (!reader.Read())
			return new SyncRecord
			{
				LastSyncAt = DateTimeOffset.MinValue,
				SyncStartedAt = null,
				SyncStatus = "ok"
			};

		// A NULL status reads as "ok", so rows written without a status never count as
		// in-progress.
		return new SyncRecord
		{
			LastSyncAt = reader.GetDateTimeOffset(0),
			SyncStartedAt = reader.IsDBNull(1) ? null : reader.GetDateTimeOffset(1),
			SyncStatus = reader.IsDBNull(2) ? "ok" : reader.GetString(2)
		};
	}

	/// <summary>
	/// Marks a sync as in-progress before touching its data.
	/// </summary>
	public void MarkInProgress(string entityName, DateTimeOffset startedAt)
	{
		using var conn = OpenAzureSql();
		// A new row gets the minimum watermark, so an interrupted first run still reads as
		// never-synced while its status says in_progress.
		const string sql = @"
			MERGE sync_state AS target
			USING (SELECT @entity AS entity_name) AS source
			ON target.entity_name = source.entity_name
			WHEN MATCHED THEN UPDATE SET sync_started_at = @startedAt, sync_status = 'in_progress'
			WHEN NOT MATCHED THEN INSERT (entity_name, last_sync_at, sync_started_at, sync_status)
				VALUES (@entity, '0001-01-01 00:00:00 +00:00', @startedAt, 'in_progress');";
		using var cmd = new SqlCommand(sql, conn);
		cmd.Parameters.Add("@entity", SqlDbType.VarChar, 50).Value = entityName;
		cmd.Parameters.Add("@startedAt", SqlDbType.DateTimeOffset).Value = startedAt;
		cmd.ExecuteNonQuery();
	}

	/// <summary>
	/// Marks a sync complete — advances the watermark and sets the status back to 'ok'.
	/// </summary>
	public void MarkDone(string entityName, DateTimeOffset at)
	{
		using var conn = OpenAzureSql();
		// Leaves sync_started_at untouched; from this point sync_status, not that column, tells
		// whether a run finished.
		const string sql = @"
			MERGE sync_state AS target
			USING (SELECT @entity AS entity_name, @at AS last_sync_at) AS source
			ON target.entity_name = source.entity_name
			WHEN MATCHED THEN UPDATE SET last_sync_at = source.last_sync_at, sync_status = 'ok'
			WHEN NOT MATCHED THEN INSERT (entity_name, last_sync_at, sync_status) VALUES (source.entity_name, source.last_sync_at, 'ok');";
		using var cmd = new SqlCommand(sql, conn);
		cmd.Parameters.Add("@entity", SqlDbType.VarChar, 50).Value = entityName;
		cmd.Parameters.Add("@at", SqlDbType.DateTimeOffset).Value = at;
		cmd.ExecuteNonQuery();
	}

	/// <summary>
	/// Marks a sync's record as failed, so it is not mistaken for one still in progress.
	/// </summary>
	public void MarkFailed(string entityName)
	{
		using var conn = OpenAzureSql();
		// Updates only an existing row; when no state row exists, nothing is recorded.
		const string sql = "UPDATE sync_state SET sync_status = 'failed' WHERE entity_name = @entity";
		using var cmd = new SqlCommand(sql, conn);
		cmd.Parameters.Add("@entity", SqlDbType.VarChar, 50).Value = entityName;
		cmd.ExecuteNonQuery();
	}

	/// <summary>
	/// Clears state for a full reload — next run treats <paramref name="entityName"/>
	/// as never-synced.
	/// </summary>
	public void Reset(string entityName)
	{
		using var conn = OpenAzureSql();
		const string sql = "DELETE FROM sync_state WHERE entity_name = @entity";
		using var cmd = new SqlCommand(sql, conn);
		cmd.Parameters.Add("@entity", SqlDbType.VarChar, 50).Value = entityName;
		cmd.ExecuteNonQuery();
	}

	/// <summary>
	/// Opens without SqlResilience's retry, so a paused target database fails these calls right
	/// away. The caller owns and disposes the connection.
	/// </summary>
	private SqlConnection OpenAzureSql()
	{
		var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		conn.Open();
		return conn;
	}
}
