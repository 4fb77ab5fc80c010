/*
 * Copies quotes changed since the last recorded sync into fact_quotes and refreshes their lines in
 * fact_quote_lines, upserting the headers before replacing the lines. First,
 * BackfillOperatorIfMissing checks the target for quotes without an operator. If any exist, it
 * rewrites operator_user_id for every quote the source returns, using a temporary table on its own
 * Azure connection. BuildHeaders then returns the header rows plus their ids, and BuildLines
 * fetches the lines for those ids in chunks of 1000. The count returned by Sync covers upserted
 * headers only.
 */
using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

internal class QuoteSync : BasePowerBiSync
{
    public override string EntityName => "fact_quotes";

    public QuoteSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
        : base(ctx, stateManager) { }

    public override int Sync()
    {
        var lastSync = StateManager.GetLastSyncAt(EntityName);

        // The backfill check runs before the change query and even when nothing has changed since
        // lastSync. Its connection is disposed before the main Azure connection is opened.
        using (var backfillConn = OpenAzureSql())
            BackfillOperatorIfMissing(backfillConn);

        Log($"Querying quotes ({SinceText(lastSync)})...");

        var (headerTable, quoteIds) = BuildHeaders(lastSync);

        if (headerTable.Rows.Count == 0)
        {
            Log("No changes.");
            return 0;
        }

        Log($"Fetched {headerTable.Rows.Count} quotes — upserting...");

        using var azure = OpenAzureSql();
        var upserted = BulkUpsert(azure, headerTable, "fact_quotes", "id");

        Log($"Syncing lines for {quoteIds.Count} quotes...");
        var lineTable = BuildLines(quoteIds);
        BulkReplaceLines(azure, lineTable, "fact_quote_lines", "quote_id");

        return upserted;
    }

    /// <summary>
    /// Updates only rows already present in fact_quotes, because quotes the source returns that are
    /// absent from the target find no match in the join.
    /// </summary>
    private void BackfillOperatorIfMissing(Microsoft.Data.SqlClient.SqlConnection azure)
    {
        // If any quote lacks an operator, backfill all rows
        using var checkCmd = new Microsoft.Data.SqlClient.SqlCommand(
            "SELECT COUNT(*) FROM fact_quotes WHERE operator_user_id IS NULL", azure);
        checkCmd.CommandTimeout = 60;
        // COUNT(*) yields an int, so the direct cast holds, and a count of zero means there is
        // nothing to do.
        var nullCount = (int)checkCmd.ExecuteScalar();

        if (nullCount == 0)
            return;

        Log("Backfilling quote operator (one-time)...");

        // Fetch current operator values from sapera and update azure
        var staging = new System.Data.DataTable();
        staging.Columns.Add("quote_id", typeof(int));
        staging.Columns.Add("operator_user_id", typeof(int));

        // WHERE 1 = 1 gives the appended OuFilter text a condition to follow, matching how it is
        // placed after a condition in the header queries.
        var sql = $"""
            SELECT q.Id, q.Operator_UserId
            FROM {T("Financial","SalesOrderQuotes")} q
            WHERE 1 = 1
            {OuFilter("q.OrganizationalUnitId")}
            """;

        using var sapera = OpenSapera();
        using var cmd = new Microsoft.Data.SqlClient.SqlCommand(sql, sapera);
        cmd.CommandTimeout = 300;
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
            staging.Rows.Add(reader.GetInt32(0), reader.IsDBNull(1) ? (object)DBNull.Value : reader.GetInt32(1));

        // When the source returns no rows, the temporary table is never created.
        if (staging.Rows.Count == 0) return;

        // A # table exists only in this connection's session, so the bulk copy, the update and the
        // drop must all use the same azure connection.
        Execute(azure, @"CREATE TABLE #staging_quote_operator (
            quote_id INT NOT NULL PRIMARY KEY,
            operator_user_id INT NULL)");

        using var bulk = new Microsoft.Data.SqlClient.SqlBulkCopy(azure);
        bulk.DestinationTableName = "#staging_quote_operator";
        bulk.BulkCopyTimeout = 300;
        bulk.ColumnMappings.Add("quote_id", "quote_id");
        bulk.ColumnMappings.Add("operator_user_id", "operator_user_id");
        // Null source operators are copied as DBNull, so the update can set operator_user_id back
        // to NULL.
        bulk.WriteToServer(staging);

        Execute(azure, @"
            UPDATE q SET q.operator_user_id = t.operator_user_id
            FROM fact_quotes q
            JOIN #staging_quote_operator t ON t.quote_id = q.id");

        Execute(azure, "DROP TABLE IF EXISTS #staging_quote_operator");
    }

    /// <summary>
    /// Returns the header rows with their ids, so BuildLines covers exactly the quotes fetched in
    /// this run.
    /// </summary>
    private (System.Data.DataTable, List<int>) BuildHeaders(DateTimeOffset lastSync)
    {
        // Columns are declared in the same order as the query's select list, because rows are
        // added by position. accepted_sales_order_id takes the OUTER APPLY result, which is NULL
        // when no sales order references the quote. state holds the name for codes 1 to 3, or the
        // number as text otherwise, so code 4 becomes '4'.
        var table = new System.Data.DataTable();
        table.Columns.Add("id", typeof(int));
        table.Columns.Add("identifier", typeof(string));
        table.Columns.Add("ou_id", typeof(int));
        table.Columns.Add("customer_actor_id", typeof(int));
        table.Columns.Add("sales_order_type_id", typeof(int));
        table.Columns.Add("operator_user_id", typeof(int));
        table.Columns.Add("state", typeof(string));
        table.Columns.Add("total_amount", typeof(decimal));
        table.Columns.Add("accepted_sales_order_id", typeof(int));
        table.Columns.Add("created_at", typeof(DateTimeOffset));
        table.Columns.Add("updated_at", typeof(DateTimeOffset));
        table.Columns.Add("created_date", typeof(DateTime));

        // created_date is the UTC CreatedInfo_ModifiedAt shifted to Central European time
        // (CET/CEST w/ DST). Store as a plain DATE so Power BI does no TZ conversion.
        var sql = $"""
            SELECT
                q.Id,
                q.Identifier,
                q.OrganizationalUnitId,
                q.Customer_ActorId,
                q.Type_Id,
                q.Operator_UserId,
                CASE q.State
                    WHEN 1 THEN 'Draft'
                    WHEN 2 THEN 'Accepted'
                    WHEN 3 THEN 'Discarded'
                    ELSE CAST(q.State AS NVARCHAR(10))
                END,
                q.TotalAmount,
                accepted_so.Id,
                q.CreatedInfo_ModifiedAt,
                q.UpdatedInfo_ModifiedAt,
                CAST(q.CreatedInfo_ModifiedAt AT TIME ZONE 'Central European Standard Time' AS DATE)
            FROM {T("Financial", "SalesOrderQuotes")} q
            OUTER APPLY (
                SELECT TOP 1 so2.Id
                FROM {T("Financial", "SalesOrders")} so2
                WHERE so2.SalesOrderQuoteId = q.Id
            ) accepted_so
            WHERE (q.UpdatedInfo_ModifiedAt >= @lastSync OR q.CreatedInfo_ModifiedAt >= @lastSync)
            {OuFilter("q.OrganizationalUnitId")}
            """;

        var ids = new List<int>();

        using var conn = OpenSapera();
        using var cmd = new Microsoft.Data.SqlClient.SqlCommand(sql, conn);
        cmd.Parameters.Add("@lastSync", System.Data.SqlDbType.DateTimeOffset).Value = lastSync;
        // The timeout is ten minutes in seconds, the same as the purchase order header scan.
        cmd.CommandTimeout = 600;

        using var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            var id = reader.GetInt32(0);
            ids.Add(id);
            // Nullable source columns map to DBNull, identifier passes through DbVal, and
            // created_date stays a plain date.
            table.Rows.Add(
                id,
                DbVal(reader.IsDBNull(1) ? null : reader.GetString(1)),
                reader.GetInt32(2),
                reader.IsDBNull(3) ? (object)DBNull.Value : reader.GetInt32(3),
                reader.IsDBNull(4) ? (object)DBNull.Value : reader.GetInt32(4),
                reader.IsDBNull(5) ? (object)DBNull.Value : reader.GetInt32(5),
                reader.GetString(6),
                reader.GetDecimal(7),
                reader.IsDBNull(8) ? (object)DBNull.Value : reader.GetInt32(8),
                reader.GetDateTimeOffset(9),
                reader.GetDateTimeOffset(10),
                reader.IsDBNull(11) ? (object)DBNull.Value : reader.GetDateTime(11)
            );
        }

        return (table, ids);
    }

    /// <summary>
    /// Follows the same chunked pattern as the purchase order lines, with up to 1000 quote ids per
    /// IN list on one shared connection.
    /// </summary>
    private System.Data.DataTable BuildLines(List<int> quoteIds)
    {
        var table = new System.Data.DataTable();
        table.Columns.Add("quote_id", typeof(int));
        table.Columns.Add("id", typeof(int));
        table.Columns.Add("product_id", typeof(int));
        table.Columns.Add("variant_id", typeof(int));
        table.Columns.Add("display_name", typeof(string));
        table.Columns.Add("quantity", typeof(decimal));
        table.Columns.Add("unit_price", typeof(decimal));
        table.Columns.Add("discount_amount", typeof(decimal));
        table.Columns.Add("amount", typeof(decimal));
        table.Columns.Add("suggested_net_price", typeof(decimal));

        // With no ids it returns the empty, fully shaped table without opening a connection.
        if (quoteIds.Count == 0) return table;

        using var conn = OpenSapera();

        for (int i = 0; i < quoteIds.Count; i += 1000)
        {
            // For 1500 ids the chunks cover positions 0 to 999 and then 1000 to 1499.
            var chunk = quoteIds.GetRange(i, Math.Min(1000, quoteIds.Count - i));
            var inClause = string.Join(",", chunk);

            var sql = $"""
                SELECT
                    qi.SalesOrderQuoteId,
                    qi.Id,
                    qi.InventoryItemData_ProductId,
                    qi.InventoryItemData_VariantId,
                    qi.InventoryItemData_DisplayName,
                    qi.Quantity,
                    qi.Price,
                    qi.ManualDiscountAmount,
                    qi.Amount,
                    qi.SuggestedNetPrice
                FROM {T("Financial", "SalesOrderQuoteItems")} qi
                WHERE qi.SalesOrderQuoteId IN ({inClause})
                """;

            using var cmd = new Microsoft.Data.SqlClient.SqlCommand(sql, conn);
            cmd.CommandTimeout = 300;

            // Each reader is disposed at the end of its iteration, before the next chunk's command
            // uses the connection.
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // Quantity falls back to 0 when null while the other amounts stay DBNull, so
                // quantity is never null in the line table.
                table.Rows.Add(
                    reader.GetInt32(0),
                    reader.GetInt32(1),
                    reader.IsDBNull(2) ? (object)DBNull.Value : reader.GetInt32(2),
                    reader.IsDBNull(3) ? (object)DBNull.Value : reader.GetInt32(3),
                    DbVal(reader.IsDBNull(4) ? null : reader.GetString(4)),
                    reader.IsDBNull(5) ? 0m : reader.GetDecimal(5),
                    reader.IsDBNull(6) ? (object)DBNull.Value : reader.GetDecimal(6),
                    reader.IsDBNull(7) ? (object)DBNull.Value : reader.GetDecimal(7),
                    reader.IsDBNull(8) ? (object)DBNull.Value : reader.GetDecimal(8),
                    reader.IsDBNull(9) ? (object)DBNull.Value : reader.GetDecimal(9)
                );
            }
        }

        return table;
    }
}
