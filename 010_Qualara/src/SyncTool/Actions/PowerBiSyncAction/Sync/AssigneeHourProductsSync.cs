/*
 * Reads employee/product pairs from the Sapera assignee option tables into a two-column in-memory
 * table, then truncates and bulk-loads the Azure target with it. Sync does the whole path and
 * returns the staged row count.
 */
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// Builds dim_assignee_hour_products: the union of per-employee extra products
	/// configured at the platform level (TaskAssigneeHourProducts) and the FIXED
	/// per-employee overtime product (TaskAssigneeOptions.WorkLogOvertimeProductId).
	/// Full replace — small config set.
	/// </summary>
	internal class AssigneeHourProductsSync : BasePowerBiSync
	{
		public override string EntityName => "dim_assignee_hour_products";

		public AssigneeHourProductsSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
			: base(ctx, stateManager) { }

		public override int Sync()
		{
			Log("Querying per-employee hour products (full replace)...");

			var staging = new DataTable();
			staging.Columns.Add("employee_id", typeof(int));
			staging.Columns.Add("product_id", typeof(int));

			// UNION drops duplicate pairs, so an overtime product also listed as an extra hour
			// product yields one row. The IS NOT NULL filter keeps GetInt32 from meeting a null
			// product id.
			var where = $@"
			SELECT o.UserId, hp.ProductId
			FROM {T("Financial", "TaskAssigneeOptions")} o
			INNER JOIN {T("Financial", "TaskAssigneeHourProducts")} hp ON hp.TaskAssigneeOptionId = o.Id
			UNION
			SELECT o.UserId, o.WorkLogOvertimeProductId
			FROM {T("Financial", "TaskAssigneeOptions")} o
			WHERE o.WorkLogOvertimeProductId IS NOT NULL";

			using (var saperaConn = OpenSapera())
			using (var cmd = new SqlCommand(where, saperaConn) { CommandTimeout = 120 })
			using (var reader = cmd.ExecuteReader())
			{
				while (reader.Read())
				{
					staging.Rows.Add(reader.GetInt32(0), reader.GetInt32(1));
				}
			}

			// Only logs: BulkReplace still runs and truncates, so an empty source leaves the
			// target table empty.
			if (staging.Rows.Count == 0)
			{
				Log("No per-employee hour products configured.");
			}

			Log($"Fetched {staging.Rows.Count} assignee hour products — replacing...");
			using var azureConn = OpenAzureSql();
			return BulkReplace(azureConn, staging, "dim_assignee_hour_products");
		}
	}
}
