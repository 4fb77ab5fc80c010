using System;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// The small dimension/fact syncs of the warehouse (cash registers, employees, employee norm, budget entries, cost
	/// price adjustments, financial entries, health checks) share this: one source query, its rows read by position into
	/// a staging table whose columns carry the warehouse names.
	/// </summary>
	internal abstract class SourceQuerySync : BasePowerBiSync
	{
		protected SourceQuerySync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

		protected static DataTable Staging(params (string Name, Type Type)[] columns)
		{
			var dt = new DataTable();
			foreach (var (name, type) in columns) dt.Columns.Add(name, type);
			return dt;
		}

		/// <summary>Runs <paramref name="sql"/> on the Sapera database and loads its rows by position into <paramref name="staging"/>.</summary>
		protected DataTable Read(DataTable staging, string sql, Action<SqlParameterCollection>? parameters = null)
		{
			using SqlConnection remote = OpenSapera();
			using var cmd = new SqlCommand(sql, remote) { CommandTimeout = 600 };
			parameters?.Invoke(cmd.Parameters);
			using SqlDataReader reader = cmd.ExecuteReader();
			LoadByOrdinal(staging, reader);
			return staging;
		}

		/// <summary>Start of the incremental read window: the last sync, moved back by the reconciliation window.</summary>
		protected DateTimeOffset WindowStart(DateTimeOffset lastSync) =>
			lastSync == DateTimeOffset.MinValue || Ctx.ReconciliationWindowDays is not { } days || days <= 0
				? lastSync
				: lastSync.AddDays(-days);
	}
}
