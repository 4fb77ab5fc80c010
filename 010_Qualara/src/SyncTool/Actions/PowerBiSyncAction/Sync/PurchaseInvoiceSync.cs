/*
 * Before any incremental work, runs two backfills on the Azure fact_purchase_invoice_lines table.
 * Each backfill reads every invoice item in the selected organizational units from the source,
 * bulk-copies the items into a session temp table and updates the matching lines by
 * (purchase_invoice_id, id). The sync then reads invoices changed since the last sync and upserts
 * them by id. Using the collected ids, it reads their items in chunks and passes them to
 * BulkReplaceLines keyed by purchase_invoice_id. The backfills run even when no invoice changed,
 * and each temp table relies on one Azure connection being used for its create, bulk copy, update
 * and drop.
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
	/// Incremental sync of eingangsrechnungen (purchase_invoices → fact_purchase_invoices).
	///
	///   PurchaseInvoices      → fact_purchase_invoices
	///   PurchaseInvoiceItems  → fact_purchase_invoice_lines
	///
	/// <para>Always runs two one-time backfills before the incremental sync: they
	/// populate the manual-account flag and contra account, and the booked account
	/// number and product kind, on fact_purchase_invoice_lines rows that were synced
	/// before these columns were filled. Each is guarded by an early count check,
	/// so once the columns are filled it costs a single aggregate scan.</para>
	///
	/// State codes (QueryObjectState enum):
	///   1=Draft, 2=Processed, 3=BookingInProgress, 4=Booked,
	///   5=Discarded, 6=PaymentInProgress, 7=Paid, 8=Incoming
	/// </summary>
	internal class PurchaseInvoiceSync : BasePowerBiSync
	{
		public override string EntityName => "fact_purchase_invoices";

		public PurchaseInvoiceSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
			: base(ctx, stateManager) { }

		public override int Sync()
		{
			var lastSync = StateManager.GetLastSyncAt(EntityName);

			// The Azure connection is opened before the header query because the backfills need
			// it, so even a run with no changes opens it.
			using var azure = OpenAzureSql();

			// The two backfills touch different columns and are independent of each other; both
			// finish before any header or line of this run is written.
			BackfillManualAccountIfMissing(azure);
			BackfillBookedAccountIfMissing(azure);

			Log($"Querying purchase invoices ({SinceText(lastSync)})...");
			var (headerTable, invoiceIds) = BuildHeaders(lastSync);

			// Returning here skips the upsert and line replacement, but the backfills above have
			// already run.
			if (headerTable.Rows.Count == 0)
			{
				Log("No changes.");
				return 0;
			}

			Log($"Fetched {headerTable.Rows.Count} purchase invoices — upserting...");

			var totalProcessed = BulkUpsert(azure, headerTable, "fact_purchase_invoices", "id");

			Log($"Syncing lines for {invoiceIds.Count} purchase invoices...");
			var linesTable = BuildLines(invoiceIds);
			BulkReplaceLines(azure, linesTable, "fact_purchase_invoice_lines", "purchase_invoice_id");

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
			table.Columns.Add("total_amount", typeof(decimal));
			table.Columns.Add("remaining_amount", typeof(decimal));
			table.Columns.Add("invoice_date", typeof(DateTime));
			table.Columns.Add("payment_date", typeof(DateTime));
			table.Columns.Add("booked_at", typeof(DateTime));
			table.Columns.Add("accounting_appendix_no", typeof(int));
			table.Columns.Add("created_at", typeof(DateTimeOffset));
			table.Columns.Add("updated_at", typeof(DateTimeOffset));

			// State 6 becomes 'PaymentInProgress' and an unmapped code such as 12 becomes '12'.
			// BookedAt is cut to a date with a plain CAST, while InvoiceDate and PaymentDate go
			// through ServerDate.
			var sql = $@"
			SELECT
				pi.Id,
				pi.Identifier,
				pi.OrganizationalUnitId,
				pi.Supplier_ActorId,
				CASE pi.State
					WHEN 1 THEN 'Draft'             WHEN 2 THEN 'Processed'
					WHEN 3 THEN 'BookingInProgress' WHEN 4 THEN 'Booked'
					WHEN 5 THEN 'Discarded'         WHEN 6 THEN 'PaymentInProgress'
					WHEN 7 THEN 'Paid'              WHEN 8 THEN 'Incoming'
					ELSE CAST(pi.State AS NVARCHAR(10))
				END,
				pi.TotalAmount,
				pi.RemainingAmount,
				{ServerDate("pi.InvoiceDate")},
				{ServerDate("pi.PaymentDate")},
				CAST(pi.BookedAt AS DATE),
				pi.AccountingAppendixNumber,
				pi.CreatedInfo_ModifiedAt,
				pi.UpdatedInfo_ModifiedAt
			FROM {T("Financial", "PurchaseInvoices")} pi
			WHERE (pi.UpdatedInfo_ModifiedAt >= @lastSync OR pi.CreatedInfo_ModifiedAt >= @lastSync)
			{OuFilter("pi.OrganizationalUnitId")}";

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
				// ou_id, state, both amounts and both timestamps are read without null checks and
				// must be non-null in the source; the supplier, the three dates and the appendix
				// number may be null.
				table.Rows.Add(
					id,
					DbVal(reader.IsDBNull(1) ? null : reader.GetString(1)),
					reader.GetInt32(2),
					reader.IsDBNull(3) ? DBNull.Value : (object)reader.GetInt32(3),
					reader.GetString(4),
					reader.GetDecimal(5),
					reader.GetDecimal(6),
					reader.IsDBNull(7) ? DBNull.Value : (object)reader.GetDateTime(7),
					reader.IsDBNull(8) ? DBNull.Value : (object)reader.GetDateTime(8),
					reader.IsDBNull(9) ? DBNull.Value : (object)reader.GetDateTime(9),
					reader.IsDBNull(10) ? DBNull.Value : (object)reader.GetInt32(10),
					reader.GetDateTimeOffset(11),
					reader.GetDateTimeOffset(12)
				);
			}

			return (table, ids);
		}

		// One-time backfill 

		/// <summary>
		/// Populates is_financial_data_changed_manually and contra_account_number on
		/// fact_purchase_invoice_lines from PurchaseInvoiceItems when any line still
		/// lacks the flag. Reads the items of all invoices in the selected organizational
		/// units, bulk-copies them into a temporary staging table and updates the
		/// matching lines from it.
		/// </summary>
		private void BackfillManualAccountIfMissing(SqlConnection azure)
		{
			// A single line with a null flag is enough to start the backfill, which then reloads
			// and updates every line in the selected units, not only the null ones.
			using var checkCmd = new SqlCommand(
				"SELECT COUNT(*) FROM fact_purchase_invoice_lines WHERE is_financial_data_changed_manually IS NULL", azure);
			checkCmd.CommandTimeout = 120;
			// COUNT(*) comes back as an int, so the cast unboxes directly; zero returns before any
			// source read.
			if ((int)checkCmd.ExecuteScalar() == 0)
				return;

			Log("Backfilling purchase-invoice-line manual-account flags (one-time)...");

			var table = new DataTable();
			table.Columns.Add("purchase_invoice_id", typeof(int));
			table.Columns.Add("id", typeof(int));
			table.Columns.Add("is_financial_data_changed_manually", typeof(bool));
			table.Columns.Add("contra_account_number", typeof(int));

			// WHERE 1=1 gives OuFilter an existing WHERE clause to append to, matching how the
			// header query uses it.
			var sql = $@"
			SELECT pil.PurchaseInvoiceId, pil.Id,
				pil.IsFinancialDataChangedManually,
				pil.ContraAccountSettings_ContraAccountNumber
			FROM {T("Financial", "PurchaseInvoiceItems")} pil
			JOIN {T("Financial", "PurchaseInvoices")} pi ON pi.Id = pil.PurchaseInvoiceId
			WHERE 1=1 {OuFilter("pi.OrganizationalUnitId")}";

			// The source connection is scoped to this block, so it is closed before the Azure
			// staging work starts.
			using (var saperaSql = OpenSapera())
			using (var cmd = new SqlCommand(sql, saperaSql))
			{
				cmd.CommandTimeout = 600;
				using var reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					table.Rows.Add(
						reader.GetInt32(0),
						reader.GetInt32(1),
						reader.IsDBNull(2) ? DBNull.Value : (object)reader.GetBoolean(2),
						reader.IsDBNull(3) ? DBNull.Value : (object)reader.GetInt32(3)
					);
				}
			}

			// With no source items, no temp table is created and nothing is updated.
			if (table.Rows.Count == 0) return;

			// A # table exists only in this Azure session, so the bulk copy, update and drop must
			// use this same connection. Its primary key makes a duplicate (purchase_invoice_id,
			// id) pair from the source fail the bulk copy.
			Execute(azure, "CREATE TABLE #staging_pil_manual (purchase_invoice_id INT NOT NULL, id INT NOT NULL, is_financial_data_changed_manually BIT NULL, contra_account_number INT NULL, PRIMARY KEY (purchase_invoice_id, id))");

			using (var bulk = new SqlBulkCopy(azure))
			{
				bulk.DestinationTableName = "#staging_pil_manual";
				bulk.BulkCopyTimeout = 600;
				// Columns are mapped by name, so the DataTable's column order need not match the
				// temp table's.
				bulk.ColumnMappings.Add("purchase_invoice_id", "purchase_invoice_id");
				bulk.ColumnMappings.Add("id", "id");
				bulk.ColumnMappings.Add("is_financial_data_changed_manually", "is_financial_data_changed_manually");
				bulk.ColumnMappings.Add("contra_account_number", "contra_account_number");
				bulk.WriteToServer(table);
			}

			// Both columns of each matched line are overwritten, with null where the source value
			// is null; staging rows with no matching line change nothing.
			Execute(azure, @"UPDATE p SET p.is_financial_data_changed_manually = t.is_financial_data_changed_manually,
			p.contra_account_number = t.contra_account_number
			FROM fact_purchase_invoice_lines p
			JOIN #staging_pil_manual t ON t.purchase_invoice_id = p.purchase_invoice_id AND t.id = p.id");

			// Dropping the table explicitly frees its name, so a later CREATE on the same
			// connection does not collide.
			Execute(azure, "DROP TABLE IF EXISTS #staging_pil_manual");
		}

		/// <summary>
		/// One-time backfill companion to BackfillManualAccountIfMissing: populates
		/// booked_account_number and product_kind on fact_purchase_invoice_lines from
		/// FinancialData_StockAccountNumber and InventoryItemData_ProductKind when any
		/// line with a product still lacks its product kind, using the same
		/// staging-table approach.
		/// </summary>
		private void BackfillBookedAccountIfMissing(SqlConnection azure)
		{
			// Only lines with a product_id are counted, so lines without a product never start
			// this backfill.
			using var checkCmd = new SqlCommand(
				"SELECT COUNT(*) FROM fact_purchase_invoice_lines WHERE product_kind IS NULL AND product_id IS NOT NULL", azure);
			checkCmd.CommandTimeout = 120;
			if ((int)checkCmd.ExecuteScalar() == 0)
				return;

			Log("Backfilling purchase-invoice-line booked account and product kind (one-time)...");

			var table = new DataTable();
			table.Columns.Add("purchase_invoice_id", typeof(int));
			table.Columns.Add("id", typeof(int));
			table.Columns.Add("booked_account_number", typeof(int));
			// product_kind is held as a byte to match the TINYINT column of the staging table.
			table.Columns.Add("product_kind", typeof(byte));

			var sql = $@"
			SELECT pil.PurchaseInvoiceId, pil.Id,
				pil.FinancialData_StockAccountNumber,
				pil.InventoryItemData_ProductKind
			FROM {T("Financial", "PurchaseInvoiceItems")} pil
			JOIN {T("Financial", "PurchaseInvoices")} pi ON pi.Id = pil.PurchaseInvoiceId
			WHERE 1=1 {OuFilter("pi.OrganizationalUnitId")}";

			using (var saperaSql = OpenSapera())
			using (var cmd = new SqlCommand(sql, saperaSql))
			{
				cmd.CommandTimeout = 600;
				using var reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					table.Rows.Add(
						reader.GetInt32(0),
						reader.GetInt32(1),
						reader.IsDBNull(2) ? DBNull.Value : (object)reader.GetInt32(2),
						reader.IsDBNull(3) ? DBNull.Value : (object)Convert.ToByte(reader.GetValue(3))
					);
				}
			}

			if (table.Rows.Count == 0) return;

			Execute(azure, "CREATE TABLE #staging_pil_booked (purchase_invoice_id INT NOT NULL, id INT NOT NULL, booked_account_number INT NULL, product_kind TINYINT NULL, PRIMARY KEY (purchase_invoice_id, id))");

			using (var bulk = new SqlBulkCopy(azure))
			{
				bulk.DestinationTableName = "#staging_pil_booked";
				bulk.BulkCopyTimeout = 600;
				bulk.ColumnMappings.Add("purchase_invoice_id", "purchase_invoice_id");
				bulk.ColumnMappings.Add("id", "id");
				bulk.ColumnMappings.Add("booked_account_number", "booked_account_number");
				bulk.ColumnMappings.Add("product_kind", "product_kind");
				bulk.WriteToServer(table);
			}

			// Matched lines get booked_account_number and product_kind overwritten, null included.
			Execute(azure, @"UPDATE p SET p.booked_account_number = t.booked_account_number,
			p.product_kind = t.product_kind
			FROM fact_purchase_invoice_lines p
			JOIN #staging_pil_booked t ON t.purchase_invoice_id = p.purchase_invoice_id AND t.id = p.id");

			// Dropping the table explicitly frees its name, so a later CREATE on the same
			// connection does not collide.
			Execute(azure, "DROP TABLE IF EXISTS #staging_pil_booked");
		}

		// Lines 

		private DataTable BuildLines(List<int> invoiceIds)
		{
			var table = new DataTable();
			table.Columns.Add("purchase_invoice_id", typeof(int));
			table.Columns.Add("id", typeof(int));
			table.Columns.Add("product_id", typeof(int));
			table.Columns.Add("variant_id", typeof(int));
			table.Columns.Add("display_name", typeof(string));
			table.Columns.Add("quantity", typeof(decimal));
			table.Columns.Add("price", typeof(decimal));
			table.Columns.Add("amount", typeof(decimal));
			table.Columns.Add("purchase_order_item_id", typeof(int));
			table.Columns.Add("is_financial_data_changed_manually", typeof(bool));
			table.Columns.Add("contra_account_number", typeof(int));
			table.Columns.Add("booked_account_number", typeof(int));
			table.Columns.Add("product_kind", typeof(byte));

			// An empty id list returns the shaped but empty table without opening the source
			// connection.
			if (invoiceIds.Count == 0) return table;

			using var saperaSql = OpenSapera();
			// Ids go out in batches of 1000 to keep each IN list bounded; 1001 ids make two
			// queries, of 1000 and 1.
			foreach (var chunk in invoiceIds.Chunk(1000))
			{
				var inClause = string.Join(",", chunk);
				using var cmd = new SqlCommand($@"
				SELECT
					pil.PurchaseInvoiceId,
					pil.Id,
					pil.InventoryItemData_ProductId,
					pil.InventoryItemData_VariantId,
					pil.InventoryItemData_DisplayName,
					pil.Quantity,
					pil.Price,
					pil.Amount,
					pil.PurchaseOrderItemReference_PurchaseOrderItemId,
					pil.IsFinancialDataChangedManually,
					pil.ContraAccountSettings_ContraAccountNumber,
					pil.FinancialData_StockAccountNumber,
					pil.InventoryItemData_ProductKind
				FROM {T("Financial", "PurchaseInvoiceItems")} pil
				WHERE pil.PurchaseInvoiceId IN ({inClause})", saperaSql);
				cmd.CommandTimeout = 300;
				using var reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					// Quantity is read without a null check and must be non-null. The last four
					// values are read the same way as in the two backfills, so new lines and
					// backfilled lines hold the same kinds of values.
					table.Rows.Add(
						reader.GetInt32(0),
						reader.GetInt32(1),
						reader.IsDBNull(2) ? DBNull.Value : (object)reader.GetInt32(2),
						reader.IsDBNull(3) ? DBNull.Value : (object)reader.GetInt32(3),
						DbVal(reader.IsDBNull(4) ? null : reader.GetString(4)),
						reader.GetDecimal(5),
						reader.IsDBNull(6) ? DBNull.Value : (object)reader.GetDecimal(6),
						reader.IsDBNull(7) ? DBNull.Value : (object)reader.GetDecimal(7),
						reader.IsDBNull(8) ? DBNull.Value : (object)reader.GetInt32(8),
						reader.IsDBNull(9) ? DBNull.Value : (object)reader.GetBoolean(9),
						reader.IsDBNull(10) ? DBNull.Value : (object)reader.GetInt32(10),
						reader.IsDBNull(11) ? DBNull.Value : (object)reader.GetInt32(11),
						reader.IsDBNull(12) ? DBNull.Value : (object)Convert.ToByte(reader.GetValue(12))
					);
				}
			}
			return table;
		}
	}
}
