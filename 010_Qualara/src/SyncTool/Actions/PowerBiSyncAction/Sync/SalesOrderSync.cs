/*
 * Copies sales orders created or modified since the stored watermark from the database opened by
 * OpenSapera into fact_sales_orders on the OpenAzureSql connection, then rewrites the lines of
 * exactly those orders. Sync reads the watermark for EntityName. BuildHeaders runs one filtered
 * query that fills the header table and records each order id, and BuildLines turns those ids into
 * batched item queries. Headers go through BulkUpsert keyed on id and lines through
 * BulkReplaceLines keyed on sales_order_id, both over one Azure connection. When no header
 * changed, nothing is written and no line query runs.
 */
using Microsoft.Data.SqlClient;
using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

internal class SalesOrderSync : BasePowerBiSync {
   /// <summary>
   /// Doubles as the key passed to StateManager.GetLastSyncAt, so changing it changes which
   /// watermark is read.
   /// </summary>
   public override string EntityName => "fact_sales_orders";

   public SalesOrderSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

   public override int Sync() {
      DateTimeOffset lastSync = StateManager.GetLastSyncAt(EntityName);
      Log($"Querying sales orders ({SinceText(lastSync)})...");

      // The id list is filled in the same loop as the header rows, so it holds one id per fetched
      // header, in reader order.
      var (headers, orderIds) = BuildHeaders(lastSync);

      // Returning here skips opening the Azure connection and the line rewrite; with zero headers
      // the id list is also empty.
      if (headers.Rows.Count == 0) {
         Log("No changes.");
         return 0;
      }

      Log($"Fetched {headers.Rows.Count} sales orders — upserting...");

      using var conn = OpenAzureSql();
      // The returned count comes from the header upsert only; line rows written afterwards are not
      // added to it.
      int count = BulkUpsert(conn, headers, "fact_sales_orders", "id");

      // Rewrite lines for the changed orders (delete-then-insert on the affected slice).
      Log($"Syncing lines for {orderIds.Count} sales orders...");
      var lines = BuildLines(orderIds);
      BulkReplaceLines(conn, lines, "fact_sales_order_lines", "sales_order_id");

      return count;
   }

   /// <summary>
   /// The columns are added in the same order as the SELECT list because dt.Rows.Add assigns values
   /// by position, so a column inserted in one place but not the other shifts every later value.
   /// </summary>
   private (DataTable Headers, List<int> OrderIds) BuildHeaders(DateTimeOffset lastSync) {
      var dt = new DataTable();
      dt.Columns.Add("id", typeof(int));
      dt.Columns.Add("identifier", typeof(string));
      dt.Columns.Add("ou_id", typeof(int));
      dt.Columns.Add("customer_actor_id", typeof(int));
      dt.Columns.Add("state", typeof(string));
      dt.Columns.Add("dispatch_state", typeof(int));
      dt.Columns.Add("invoice_state", typeof(int));
      dt.Columns.Add("total_amount", typeof(decimal));
      dt.Columns.Add("total_amount_ex_vat", typeof(decimal));
      dt.Columns.Add("promised_date", typeof(DateTime));
      dt.Columns.Add("delivered_at", typeof(DateTime));
      dt.Columns.Add("invoice_date", typeof(DateTime));
      dt.Columns.Add("requisition_number", typeof(string));
      dt.Columns.Add("created_at", typeof(DateTimeOffset));
      dt.Columns.Add("updated_at", typeof(DateTimeOffset));
      dt.Columns.Add("sales_order_type_id", typeof(int));
      dt.Columns.Add("total_billable_amount", typeof(decimal));
      dt.Columns.Add("total_billable_amount_ex_vat", typeof(decimal));
      dt.Columns.Add("created_date", typeof(DateTime));

      // An order qualifies when either its update or its creation stamp is at or after @lastSync,
      // and the >= means rows stamped exactly at the watermark are fetched again. State codes 1 to
      // 8 become names, and any other code falls back to its number as text, e.g. 9 becomes '9'.
      // created_date is the creation stamp converted to Central European time and then cut to a
      // date.
      string sql = $@"
			SELECT
				so.Id,
				so.Identifier,
				so.OrganizationalUnitId,
				so.Customer_ActorId,
				CASE so.State
					WHEN 1 THEN 'Draft'         WHEN 2 THEN 'InProgress'
					WHEN 3 THEN 'Completed'     WHEN 4 THEN 'Discarded'
					WHEN 5 THEN 'Converting'    WHEN 6 THEN 'Converted'
					WHEN 7 THEN 'Aborted'       WHEN 8 THEN 'WorkDone'
					ELSE CAST(so.State AS NVARCHAR(10))
				END,
				so.DispatchState,
				so.InvoiceState,
				so.TotalAmount,
				so.TotalAmountWithoutVat,
				{ServerDate("so.PromisedCompletionDate")},
				CAST(so.DeliveredAt AS DATE),
				{ServerDate("so.InvoiceDate")},
				so.RequisitionNumber,
				so.CreatedInfo_ModifiedAt,
				so.UpdatedInfo_ModifiedAt,
				so.Type_Id,
				so.TotalAmountWithoutActionCodes,
				so.TotalAmountWithoutActionCodesExcludeVat,
				CAST(so.CreatedInfo_ModifiedAt AT TIME ZONE 'Central European Standard Time' AS DATE)
			FROM {T("Financial", "SalesOrders")} so
			WHERE (so.UpdatedInfo_ModifiedAt >= @lastSync OR so.CreatedInfo_ModifiedAt >= @lastSync)
			{OuFilter("so.OrganizationalUnitId")}";

      var orderIds = new List<int>();

      using var sc = OpenSapera();
      using var cmd = new SqlCommand(sql, sc);
      // Bound as a typed DateTimeOffset parameter so the watermark's offset is kept in the
      // comparison.
      cmd.Parameters.Add("@lastSync", System.Data.SqlDbType.DateTimeOffset).Value = lastSync;
      cmd.CommandTimeout = 600;

      using var r = cmd.ExecuteReader();
      while (r.Read()) {
         int id = r.GetInt32(0);
         orderIds.Add(id);
         // Nullable source columns become DBNull.Value. id, ou_id, state, total_amount and both
         // timestamps are read without a null check, so a NULL in any of them makes the typed read
         // throw.
         dt.Rows.Add(
            id,                                                 // id
            DbVal(r.IsDBNull(1) ? null : r.GetString(1)),       // identifier
            r.GetInt32(2),                                      // ou_id
            r.IsDBNull(3) ? DBNull.Value : r.GetInt32(3),       // customer_actor_id
            r.GetString(4),                                     // state
            r.IsDBNull(5) ? DBNull.Value : r.GetInt32(5),       // dispatch_state
            r.IsDBNull(6) ? DBNull.Value : r.GetInt32(6),       // invoice_state
            r.GetDecimal(7),                                    // total_amount
            r.IsDBNull(8) ? DBNull.Value : r.GetDecimal(8),     // total_amount_ex_vat
            r.IsDBNull(9) ? DBNull.Value : r.GetDateTime(9),    // promised_date
            r.IsDBNull(10) ? DBNull.Value : r.GetDateTime(10),  // delivered_at
            r.IsDBNull(11) ? DBNull.Value : r.GetDateTime(11),  // invoice_date
            DbVal(r.IsDBNull(12) ? null : r.GetString(12)),     // requisition_number
            r.GetDateTimeOffset(13),                            // created_at
            r.GetDateTimeOffset(14),                            // updated_at
            r.IsDBNull(15) ? DBNull.Value : r.GetInt32(15),     // sales_order_type_id
            r.IsDBNull(16) ? DBNull.Value : r.GetDecimal(16),   // total_billable_amount
            r.IsDBNull(17) ? DBNull.Value : r.GetDecimal(17),   // total_billable_amount_ex_vat
            r.IsDBNull(18) ? DBNull.Value : r.GetDateTime(18)); // created_date
      }

      return (dt, orderIds);
   }

   /// <summary>
   /// Queries the items table for the given order ids in batches and appends every batch's rows
   /// into one staging table, with columns in the SELECT order.
   /// </summary>
   private DataTable BuildLines(List<int> salesOrderIds) {
      var dt = new DataTable();
      dt.Columns.Add("sales_order_id", typeof(int));
      dt.Columns.Add("id", typeof(int));
      dt.Columns.Add("product_id", typeof(int));
      dt.Columns.Add("variant_id", typeof(int));
      dt.Columns.Add("display_name", typeof(string));
      dt.Columns.Add("quantity", typeof(decimal));
      dt.Columns.Add("unit_price", typeof(decimal));
      dt.Columns.Add("discount_amount", typeof(decimal));
      dt.Columns.Add("amount", typeof(decimal));
      dt.Columns.Add("vat_rate", typeof(decimal));
      dt.Columns.Add("action_code_id", typeof(int));

      // An empty id list yields a table with the schema but no rows, without opening a source
      // connection.
      if (salesOrderIds.Count == 0) return dt;

      using var sc = OpenSapera();

      // Ids are sent in chunks of 1000. For example, 2500 ids give ranges of 1000, 1000 and 500,
      // the last coming from GetRange(2000, Math.Min(1000, 500)).
      const int batchSize = 1000;
      for (int i = 0; i < salesOrderIds.Count; i += batchSize) {
         var batch = salesOrderIds.GetRange(i, Math.Min(batchSize, salesOrderIds.Count - i));
         // The ids are ints, so the IN list is their text forms joined with commas, e.g.
         // "12,15,40".
         string inClause = string.Join(",", batch);

         string sql = $@"
				SELECT
					sol.SalesOrderId,
					sol.Id,
					sol.InventoryItemData_ProductId,
					sol.InventoryItemData_VariantId,
					sol.InventoryItemData_DisplayName,
					sol.Quantity,
					sol.Price,
					sol.ManualDiscountAmount,
					sol.Amount,
					sol.FinancialData_VatRate,
					sol.ContraAccountSettings_ActionCodeId
				FROM {T("Financial", "SalesOrderItems")} sol
				WHERE sol.SalesOrderId IN ({inClause})";

         // Command and reader are declared inside the loop body, so each batch's reader is
         // disposed before the next batch runs a command on the shared connection.
         using var cmd = new SqlCommand(sql, sc);
         cmd.CommandTimeout = 300;
         using var r = cmd.ExecuteReader();

         while (r.Read()) {
            // A NULL quantity is stored as 0 rather than DBNull, unlike the other nullable
            // columns; the other values are placed by position as in the header table.
            dt.Rows.Add(
               r.GetInt32(0),                                          // sales_order_id
               r.GetInt32(1),                                          // id
               r.IsDBNull(2) ? DBNull.Value : r.GetInt32(2),           // product_id
               r.IsDBNull(3) ? DBNull.Value : r.GetInt32(3),           // variant_id
               DbVal(r.IsDBNull(4) ? null : r.GetString(4)),            // display_name
               r.IsDBNull(5) ? 0m : r.GetDecimal(5),                  // quantity
               r.IsDBNull(6) ? DBNull.Value : r.GetDecimal(6),         // unit_price
               r.IsDBNull(7) ? DBNull.Value : r.GetDecimal(7),         // discount_amount
               r.IsDBNull(8) ? DBNull.Value : r.GetDecimal(8),         // amount
               r.IsDBNull(9) ? DBNull.Value : r.GetDecimal(9),         // vat_rate
               r.IsDBNull(10) ? DBNull.Value : r.GetInt32(10));        // action_code_id
         }
      }

      return dt;
   }
}
