/*
 * Reloads every sales price type from the Inventory source table into dim_sales_price_types on
 * each run, with no watermark. BuildStaging fills a staging table, and Sync passes it to
 * BulkReplace over an Azure connection. If the source returns no rows, Sync returns 0 without
 * writing.
 */
using Microsoft.Data.SqlClient;
using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

internal class SalesPriceTypesSync : BasePowerBiSync {
   public override string EntityName => "dim_sales_price_types";

   public SalesPriceTypesSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

   public override int Sync() {
      Log("Querying sales price types (full replace)...");

      var staging = BuildStaging();

      if (staging.Rows.Count == 0) { Log("No price types found."); return 0; }
      Log($"Fetched {staging.Rows.Count} price types — replacing...");

      using var conn = OpenAzureSql();
      return BulkReplace(conn, staging, "dim_sales_price_types");
   }

   private DataTable BuildStaging() {
      var dt = new DataTable();
      dt.Columns.Add("id", typeof(int));
      dt.Columns.Add("system_name", typeof(string));
      dt.Columns.Add("display_name", typeof(string));
      dt.Columns.Add("kind", typeof(string));
      dt.Columns.Add("is_enabled", typeof(bool));
      dt.Columns.Add("is_system", typeof(bool));

      // Kind 1 becomes 'Ordinal', 2 becomes 'Interval', and any other value becomes its number as
      // text, e.g. 3 becomes '3'.
      string sql = $@"
			SELECT
				spt.Id,
				spt.SystemName,
				spt.DisplayName,
				CASE spt.Kind WHEN 1 THEN 'Ordinal' WHEN 2 THEN 'Interval' ELSE CAST(spt.Kind AS NVARCHAR(20)) END,
				spt.IsEnabled,
				spt.IsSystem
			FROM {T("Inventory", "SalesPriceTypes")} spt";

      using var sc = OpenSapera();
      using var cmd = new SqlCommand(sql, sc);
      cmd.CommandTimeout = 120;
      using var r = cmd.ExecuteReader();

      while (r.Read()) {
         // Values are added by position, so the column order above must match the SELECT order.
         dt.Rows.Add(
            r.GetInt32(0),     // id
            r.GetString(1),    // system_name
            r.GetString(2),    // display_name
            r.GetString(3),    // kind
            r.GetBoolean(4),   // is_enabled
            r.GetBoolean(5));  // is_system
      }

      return dt;
   }
}
