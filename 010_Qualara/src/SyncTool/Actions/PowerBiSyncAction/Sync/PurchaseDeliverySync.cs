/*
 * Reads purchase deliveries created or updated since the last recorded sync from the source
 * database and flattens them into a DataTable, which BulkUpsert writes over the Azure SQL
 * connection keyed by id. The ids collected while reading those headers then drive a second,
 * chunked query for the deliveries' items, whose rows go to BulkReplaceLines keyed by
 * purchase_delivery_id. Headers must be read first, because only their ids select which lines are
 * fetched. When no header changed, no Azure connection is opened and no lines are touched.
 */
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// Incremental sync of wareneingänge (purchase_deliveries → fact_purchase_deliveries).
	///
	///   PurchaseDeliveries      → fact_purchase_deliveries
	///   PurchaseDeliveryItems   → fact_purchase_delivery_lines
	///
	/// State codes (QueryObjectState enum):
	///   1=Draft, 2=Processed, 3=InStock, 4=Discarded
	/// </summary>
	internal class PurchaseDeliverySync : BasePowerBiSync
	{
		public override string EntityName => "fact_purchase_deliveries";

		public PurchaseDeliverySync(PowerBiSyncContext ctx, SyncStateManager stateManager)
			: base(ctx, stateManager) { }

		public override int Sync()
		{
			var lastSync = StateManager.GetLastSyncAt(EntityName);
			Log($"Querying purchase deliveries ({SinceText(lastSync)})...");

			// The id list is returned next to the table so the line query can use it without
			// reading ids back out of the DataTable.
			var (headerTable, deliveryIds) = BuildHeaders(lastSync);

			// Returning before OpenAzureSql means a run with no changes opens no Azure connection
			// and reports zero.
			if (headerTable.Rows.Count == 0)
			{
				Log("No changes.");
				return 0;
			}

			Log($"Fetched {headerTable.Rows.Count} purchase deliveries — upserting...");

			using var azure = OpenAzureSql();

			// The count returned by BulkUpsert is what Sync reports; lines are handled only after
			// the headers are written.
			var totalProcessed = BulkUpsert(azure, headerTable, "fact_purchase_deliveries", "id");

			Log($"Syncing lines for {deliveryIds.Count} purchase deliveries...");
			// Lines are read only for the deliveries returned by BuildHeaders in this run.
			var linesTable = BuildLines(deliveryIds);
			BulkReplaceLines(azure, linesTable, "fact_purchase_delivery_lines", "purchase_delivery_id");

			return totalProcessed;
		}

		// Headers 

		private (DataTable table, List<int> ids) BuildHeaders(DateTimeOffset lastSync)
		{
			// Columns must stay in the same order as the values passed to table.Rows.Add below,
			// because rows are added by position.
			var table = new DataTable();
			table.Columns.Add("id", typeof(int));
			table.Columns.Add("identifier", typeof(string));
			table.Columns.Add("ou_id", typeof(int));
			table.Columns.Add("supplier_actor_id", typeof(int));
			table.Columns.Add("state", typeof(string));
			table.Columns.Add("invoice_state", typeof(int));
			table.Columns.Add("total_amount", typeof(decimal));
			table.Columns.Add("delivery_date", typeof(DateTime));
			table.Columns.Add("stock_appendix_id", typeof(int));
			table.Columns.Add("created_at", typeof(DateTimeOffset));
			table.Columns.Add("updated_at", typeof(DateTimeOffset));

			// The CASE turns the numeric State into text: 3 becomes 'InStock', and an unmapped
			// code such as 9 is kept as the string '9'. A row counts as changed when either
			// timestamp is at or after lastSync, so a row stamped exactly at lastSync is read
			// again.
			var sql = $@"
			SELECT
				pd.Id,
				pd.Identifier,
				pd.OrganizationalUnitId,
				pd.Supplier_ActorId,
				CASE pd.State
					WHEN 1 THEN 'Draft'     WHEN 2 THEN 'Processed'
					WHEN 3 THEN 'InStock'   WHEN 4 THEN 'Discarded'
					ELSE CAST(pd.State AS NVARCHAR(10))
				END,
				pd.InvoiceState,
				pd.TotalAmount,
				{ServerDate("pd.DeliveryDate")},
				pd.StockAppendixId,
				pd.CreatedInfo_ModifiedAt,
				pd.UpdatedInfo_ModifiedAt
			FROM {T("Financial", "PurchaseDeliveries")} pd
			WHERE (pd.UpdatedInfo_ModifiedAt >= @lastSync OR pd.CreatedInfo_ModifiedAt >= @lastSync)
			{OuFilter("pd.OrganizationalUnitId")}";

			var ids = new List<int>();
			using var saperaSql = OpenSapera();
			using var cmd = new SqlCommand(sql, saperaSql);
			cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = lastSync;
			cmd.CommandTimeout = 600;
			using var reader = cmd.ExecuteReader();
			while (reader.Read())
			{
				var id = reader.GetInt32(0);
				ids.Add(id);
				// ou_id, state, total_amount and both timestamps are read without a null check and
				// so must be non-null in the source; supplier, invoice state, delivery date and
				// stock appendix become DBNull when missing.
				table.Rows.Add(
					id,
					DbVal(reader.IsDBNull(1) ? null : reader.GetString(1)),
					reader.GetInt32(2),
					reader.IsDBNull(3) ? DBNull.Value : (object)reader.GetInt32(3),
					reader.GetString(4),
					reader.IsDBNull(5) ? DBNull.Value : (object)reader.GetInt32(5),
					reader.GetDecimal(6),
					reader.IsDBNull(7) ? DBNull.Value : (object)reader.GetDateTime(7),
					reader.IsDBNull(8) ? DBNull.Value : (object)reader.GetInt32(8),
					reader.GetDateTimeOffset(9),
					reader.GetDateTimeOffset(10)
				);
			}

			return (table, ids);
		}

		// Lines 

		private DataTable BuildLines(List<int> deliveryIds)
		{
			var table = new DataTable();
			table.Columns.Add("purchase_delivery_id", typeof(int));
			table.Columns.Add("id", typeof(int));
			table.Columns.Add("product_id", typeof(int));
			table.Columns.Add("variant_id", typeof(int));
			table.Columns.Add("display_name", typeof(string));
			table.Columns.Add("quantity", typeof(decimal));
			table.Columns.Add("price", typeof(decimal));
			table.Columns.Add("amount", typeof(decimal));
			table.Columns.Add("purchase_order_id", typeof(int));
			table.Columns.Add("purchase_order_item_id", typeof(int));

			// An empty id list returns the shaped but empty table without opening the source
			// connection.
			if (deliveryIds.Count == 0) return table;

			using var saperaSql = OpenSapera();
			// Ids are sent in batches of 1000 so each IN list stays bounded; 2500 ids, for
			// example, run three queries of 1000, 1000 and 500.
			foreach (var chunk in deliveryIds.Chunk(1000))
			{
				// The IN list is built from int values, so its text holds only digits and commas.
				var inClause = string.Join(",", chunk);
				using var cmd = new SqlCommand($@"
				SELECT
					pdl.PurchaseDeliveryId,
					pdl.Id,
					pdl.InventoryItemData_ProductId,
					pdl.InventoryItemData_VariantId,
					pdl.InventoryItemData_DisplayName,
					pdl.Quantity,
					pdl.Price,
					pdl.Amount,
					pdl.PurchaseOrderItemReference_PurchaseOrderId,
					pdl.PurchaseOrderItemReference_PurchaseOrderItemId
				FROM {T("Financial", "PurchaseDeliveryItems")} pdl
				WHERE pdl.PurchaseDeliveryId IN ({inClause})", saperaSql);
				cmd.CommandTimeout = 300;
				using var reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					// A null source quantity is stored as 0, while price, amount and both order
					// references stay null.
					table.Rows.Add(
						reader.GetInt32(0),
						reader.GetInt32(1),
						reader.IsDBNull(2) ? DBNull.Value : (object)reader.GetInt32(2),
						reader.IsDBNull(3) ? DBNull.Value : (object)reader.GetInt32(3),
						DbVal(reader.IsDBNull(4) ? null : reader.GetString(4)),
						reader.IsDBNull(5) ? 0m : reader.GetDecimal(5),
						reader.IsDBNull(6) ? DBNull.Value : (object)reader.GetDecimal(6),
						reader.IsDBNull(7) ? DBNull.Value : (object)reader.GetDecimal(7),
						reader.IsDBNull(8) ? DBNull.Value : (object)reader.GetInt32(8),
						reader.IsDBNull(9) ? DBNull.Value : (object)reader.GetInt32(9)
					);
				}
			}
			return table;
		}
	}
}
