/*
 * Copies invoices whose created or updated timestamp is at or after the last recorded sync, along
 * with their line items, from the source database into the reporting database. Sync reads the last
 * sync time, and BuildHeaders queries the matching invoices and returns both the header table and
 * the list of their ids. The headers are written keyed on id. BuildLines then reads the lines for
 * exactly those ids in batches, and they are passed on keyed on invoice_id. The header step must
 * run first, because its id list drives the line query.
 */
using System;
using System.Collections.Generic;
using Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>
/// A3 — invoice headers + lines, incremental on the updated/created timestamps.
/// </summary>
internal class InvoiceSync : BasePowerBiSync
{
    public override string EntityName => "fact_invoices";

    public InvoiceSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

    public override int Sync()
    {
        var lastSync = StateManager.GetLastSyncAt(EntityName);
        Log($"Querying invoices ({SinceText(lastSync)})...");

        var (headers, invoiceIds) = BuildHeaders(lastSync);
        // When no invoice changed, this returns 0 before any target connection is opened, so the
        // lines are not touched either.
        if (headers.Rows.Count == 0) { Log("No changes."); return 0; }

        Log($"Fetched {headers.Rows.Count} invoices — upserting...");
        // One target connection serves both the header write and the line write. Each source read
        // opens its own connection.
        using var conn = OpenAzureSql();
        var total = BulkUpsert(conn, headers, "fact_invoices", "id");

        Log($"Syncing lines for {invoiceIds.Count} invoices...");
        var lines = BuildLines(invoiceIds);
        // Lines are grouped by invoice_id, and only invoices in invoiceIds contribute rows, so
        // invoices outside this run are absent from the table handed over.
        BulkReplaceLines(conn, lines, "fact_invoice_lines", "invoice_id");

        // The returned count comes from the header write only. Line rows are not added to it.
        return total;
    }

    private (DataTable Data, List<int> InvoiceIds) BuildHeaders(DateTimeOffset lastSync)
    {
        // Rows are added by position, so the column order here must match the SELECT order and the
        // reader indexes used below.
        var t = new DataTable();
        t.Columns.Add("id", typeof(int)); t.Columns.Add("identifier", typeof(string));
        t.Columns.Add("ou_id", typeof(int)); t.Columns.Add("customer_actor_id", typeof(int));
        t.Columns.Add("state", typeof(string));
        t.Columns.Add("invoice_date", typeof(DateTime)); t.Columns.Add("due_date", typeof(DateTime));
        t.Columns.Add("booked_at", typeof(DateTime));
        t.Columns.Add("total_amount", typeof(decimal)); t.Columns.Add("remaining_amount", typeof(decimal));
        t.Columns.Add("accounting_appendix_no", typeof(int)); t.Columns.Add("stock_appendix_id", typeof(int));
        t.Columns.Add("created_at", typeof(DateTimeOffset));
        t.Columns.Add("updated_at", typeof(DateTimeOffset));
        t.Columns.Add("total_amount_ex_vat", typeof(decimal));
        t.Columns.Add("total_billable_amount", typeof(decimal));
        t.Columns.Add("total_billable_amount_ex_vat", typeof(decimal));

        // Financial.InvoiceState is an int enum in Misavia — mapped to readable names.
        var sql = $@"
			SELECT
				i.Id,
				i.Identifier,
				i.OrganizationalUnitId,
				i.Customer_ActorId,
				CASE i.State
					WHEN 1 THEN 'Draft'                     WHEN 2 THEN 'BookingInProgress'
					WHEN 3 THEN 'Booked'                    WHEN 4 THEN 'PaymentInProgress'
					WHEN 5 THEN 'Discarded'                 WHEN 6 THEN 'Paid'
					WHEN 7 THEN 'Historical'                WHEN 8 THEN 'BookingStarted'
					WHEN 9 THEN 'BookingFailed'
					ELSE CAST(i.State AS NVARCHAR(10))
				END,
				{ServerDate("i.InvoiceDate")},
				{ServerDate("i.PaymentDueDate")},
				CAST(i.BookedAt AS DATE),
				i.TotalAmount,
				i.RemainingAmount,
				i.AccountingAppendixNumber,
				i.StockAppendixId,
				i.CreatedInfo_ModifiedAt,
				i.UpdatedInfo_ModifiedAt,
				i.TotalAmountExcludeVat,
				i.TotalAmountWithoutActionCodes,
				i.TotalAmountWithoutActionCodesExcludeVat
			FROM {T("Financial", "Invoices")} i
			WHERE (i.UpdatedInfo_ModifiedAt >= @lastSync OR i.CreatedInfo_ModifiedAt >= @lastSync)
			{OuFilter("i.OrganizationalUnitId")}";

        var invoiceIds = new List<int>();
        using var conn = OpenSapera();
        using var cmd = new SqlCommand(sql, conn);
        // The last sync time is bound as a typed parameter, not spliced into the SQL text, and the
        // same value is compared against both timestamps.
        cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = lastSync;
        // The timeout is 600 seconds, ten minutes, because an early lastSync can cover the whole
        // invoice table.
        cmd.CommandTimeout = 600;
        using var r = cmd.ExecuteReader();
        while (r.Read())
        {
            int id = r.GetInt32(0);
            // invoiceIds gets one entry per header row, in reader order, and later becomes the
            // filter for BuildLines.
            invoiceIds.Add(id);
            // The state value arrives as text. An unmapped number such as 12 falls through the
            // ELSE branch and is stored as "12". Columns read without an IsDBNull check must be
            // non-null, or the Get call throws.
            t.Rows.Add(
                id, DbVal(r.IsDBNull(1) ? null : r.GetString(1)), r.GetInt32(2),
                r.IsDBNull(3) ? DBNull.Value : r.GetInt32(3), r.GetString(4),
                r.IsDBNull(5) ? DBNull.Value : r.GetDateTime(5),
                r.IsDBNull(6) ? DBNull.Value : r.GetDateTime(6),
                r.IsDBNull(7) ? DBNull.Value : r.GetDateTime(7),
                r.GetDecimal(8), r.GetDecimal(9),
                r.IsDBNull(10) ? DBNull.Value : r.GetInt32(10),
                r.IsDBNull(11) ? DBNull.Value : r.GetInt32(11),
                r.GetDateTimeOffset(12), r.GetDateTimeOffset(13),
                r.IsDBNull(14) ? DBNull.Value : r.GetDecimal(14),
                r.IsDBNull(15) ? DBNull.Value : r.GetDecimal(15),
                r.IsDBNull(16) ? DBNull.Value : r.GetDecimal(16));
        }
        return (t, invoiceIds);
    }

    private DataTable BuildLines(List<int> invoiceIds)
    {
        // This schema must line up, position by position, with the SELECT and the reader indexes
        // in the loop below.
        var t = new DataTable();
        t.Columns.Add("invoice_id", typeof(int)); t.Columns.Add("id", typeof(int));
        t.Columns.Add("product_id", typeof(int)); t.Columns.Add("variant_id", typeof(int));
        t.Columns.Add("display_name", typeof(string));
        t.Columns.Add("quantity", typeof(decimal)); t.Columns.Add("unit_price", typeof(decimal));
        t.Columns.Add("discount_amount", typeof(decimal)); t.Columns.Add("amount", typeof(decimal));
        t.Columns.Add("amount_ex_vat", typeof(decimal)); t.Columns.Add("vat_amount", typeof(decimal));
        t.Columns.Add("action_code_id", typeof(int)); t.Columns.Add("sales_order_item_id", typeof(int));

        // With no ids, the empty table is returned with its schema intact, which avoids building
        // an empty IN () list.
        if (invoiceIds.Count == 0) return t;

        using var conn = OpenSapera();
        // Ids are queried 1000 at a time. For example, 2500 ids give offsets 0, 1000 and 2000, and
        // the last batch holds Math.Min(1000, 500) = 500 ids.
        for (int offset = 0; offset < invoiceIds.Count; offset += 1000)
        {
            // The ids are ints, so the joined list holds only digits and commas before it is
            // placed in the SQL text.
            var chunk = string.Join(",", invoiceIds.GetRange(offset, Math.Min(1000, invoiceIds.Count - offset)));
            var sql = $@"
				SELECT
					il.InvoiceId,
					il.Id,
					il.InventoryItemData_ProductId,
					il.InventoryItemData_VariantId,
					il.InventoryItemData_DisplayName,
					il.Quantity,
					il.Price,
					il.ManualDiscountAmount,
					il.Amount,
					il.AmountWithoutVat,
					il.VatAmount,
					il.ContraAccountSettings_ActionCodeId,
					il.SalesOrderItemReference_SalesOrderItemId
				FROM {T("Financial", "InvoiceItems")} il
				WHERE il.InvoiceId IN ({chunk})";
            // The command and reader are declared inside the loop body, so both are disposed at
            // the end of each batch and the next batch can run on the same connection.
            using var cmd = new SqlCommand(sql, conn);
            cmd.CommandTimeout = 300;
            using var r = cmd.ExecuteReader();
            // Every batch appends to the same table, so the result holds the lines of all chunks
            // together.
            while (r.Read())
                t.Rows.Add(
                    r.GetInt32(0), r.GetInt32(1),
                    r.IsDBNull(2) ? DBNull.Value : r.GetInt32(2),
                    r.IsDBNull(3) ? DBNull.Value : r.GetInt32(3),
                    DbVal(r.IsDBNull(4) ? null : r.GetString(4)),
                    r.GetDecimal(5),
                    r.IsDBNull(6) ? DBNull.Value : r.GetDecimal(6),
                    r.IsDBNull(7) ? DBNull.Value : r.GetDecimal(7),
                    r.IsDBNull(8) ? DBNull.Value : r.GetDecimal(8),
                    r.IsDBNull(9) ? DBNull.Value : r.GetDecimal(9),
                    r.IsDBNull(10) ? DBNull.Value : r.GetDecimal(10),
                    r.IsDBNull(11) ? DBNull.Value : r.GetInt32(11),
                    r.IsDBNull(12) ? DBNull.Value : r.GetInt32(12));
        }
        return t;
    }
}
