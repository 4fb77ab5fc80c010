/*
 * Reloads the whole set of sales order types into dim_sales_order_types on every run, with no
 * watermark. BuildStaging reads all rows into a staging table, and Sync hands it to BulkReplace
 * over an Azure connection. An empty source result returns 0 before any Azure connection is
 * opened, so BulkReplace is not called.
 */
using Microsoft.Data.SqlClient;
using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

internal class SalesOrderTypeSync : BasePowerBiSync {
   public override string EntityName => "dim_sales_order_types";

   public SalesOrderTypeSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

   public override int Sync() {
      Log("Querying sales order types (full replace)...");

      var staging = BuildStaging();

      if (staging.Rows.Count == 0) { Log("No sales order types found."); return 0; }
      Log($"Fetched {staging.Rows.Count} sales order types — replacing...");

      using var conn = OpenAzureSql();
      return BulkReplace(conn, staging, "dim_sales_order_types");
   }

   private DataTable BuildStaging() {
      var dt = new DataTable();
      dt.Columns.Add("id", typeof(int));
      dt.Columns.Add("system_name", typeof(string));
      dt.Columns.Add("display_name", typeof(string));
      dt.Columns.Add("is_default", typeof(bool));
      dt.Columns.Add("is_system", typeof(bool));
      dt.Columns.Add("sort_order", typeof(int));

      // Order is bracketed because it is a reserved word in T-SQL, and rows come back sorted by
      // it.
      string sql = $@"
			SELECT
				sot.Id,
				sot.SystemName,
				sot.DisplayName,
				sot.IsDefault,
				sot.IsSystem,
				sot.[Order]
			FROM {T("Financial", "SalesOrderTypes")} sot
			ORDER BY sot.[Order]";

      using var sc = OpenSapera();
      using var cmd = new SqlCommand(sql, sc);
      cmd.CommandTimeout = 120;
      using var r = cmd.ExecuteReader();

      while (r.Read()) {
         // The two names pass through DbVal after a null check, while id, both flags and the sort
         // order are read directly.
         dt.Rows.Add(
            r.GetInt32(0),                                  // id
            DbVal(r.IsDBNull(1) ? null : r.GetString(1)),   // system_name
            DbVal(r.IsDBNull(2) ? null : r.GetString(2)),   // display_name
            r.GetBoolean(3),                                // is_default
            r.GetBoolean(4),                                // is_system
            r.GetInt32(5));                                 // sort_order
      }

      return dt;
   }
}
