/*
 * Copies purchase orders changed since the entity's last recorded sync from the source database
 * into fact_purchase_orders, then refreshes their lines in fact_purchase_order_lines. Sync reads
 * the checkpoint from the state manager, and BuildHeaders queries the matching headers and
 * collects their ids. Only when at least one header was found does it open the Azure SQL
 * connection, upsert the headers by id and hand the same ids to BuildLines. The line rows are then
 * written through BulkReplaceLines keyed on purchase_order_id, so the header upsert always runs
 * before the line refresh. The returned count comes from the header upsert alone.
 */
using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

internal class PurchaseOrderSync : BasePowerBiSync
{
    public override string EntityName => "fact_purchase_orders";

    public PurchaseOrderSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
        : base(ctx, stateManager) { }

    public override int Sync()
    {
        var lastSync = StateManager.GetLastSyncAt(EntityName);
        Log($"Querying purchase orders ({SinceText(lastSync)})...");

        var (headerTable, purchaseOrderIds) = BuildHeaders(lastSync);

        // An empty result returns 0 before any Azure connection is opened, so the line table is
        // not touched either.
        if (headerTable.Rows.Count == 0)
        {
            Log("No changes.");
            return 0;
        }

        Log($"Fetched {headerTable.Rows.Count} purchase orders — upserting...");

        using var azure = OpenAzureSql();
        var upserted = BulkUpsert(azure, headerTable, "fact_purchase_orders", "id");

        Log($"Syncing lines for {purchaseOrderIds.Count} purchase orders...");
        // Lines are rebuilt only for the headers fetched in this run, using the ids BuildHeaders
        // collected in reader order.
        var lineTable = BuildLines(purchaseOrderIds);
        BulkReplaceLines(azure, lineTable, "fact_purchase_order_lines", "purchase_order_id");

        return upserted;
    }

    /// <summary>
    /// Returns the header rows and their ids together, so Sync can fetch lines for exactly the same
    /// purchase orders without a second header query.
    /// </summary>
    private (System.Data.DataTable, List<int>) BuildHeaders(DateTimeOffset lastSync)
    {
        var table = new System.Data.DataTable();
        table.Columns.Add("id", typeof(int));
        table.Columns.Add("identifier", typeof(string));
        table.Columns.Add("ou_id", typeof(int));
        table.Columns.Add("supplier_actor_id", typeof(int));
        table.Columns.Add("state", typeof(string));
        table.Columns.Add("delivery_state", typeof(int));
        table.Columns.Add("invoice_state", typeof(int));
        table.Columns.Add("total_amount", typeof(decimal));
        table.Columns.Add("ordered_date", typeof(DateTime));
        table.Columns.Add("created_at", typeof(DateTimeOffset));
        table.Columns.Add("updated_at", typeof(DateTimeOffset));

        // The state code is turned into a name in SQL, and codes outside 1 to 5 fall back to their
        // number as text, so code 6 becomes '6'. A row qualifies when either its update stamp or
        // its creation stamp is at or after lastSync.
        var sql = $"""
            SELECT
                po.Id,
                po.Identifier,
                po.OrganizationalUnitId,
                po.Supplier_ActorId,
                CASE po.State
                    WHEN 1 THEN 'Draft'         WHEN 2 THEN 'PendingApproval'
                    WHEN 3 THEN 'Ordered'       WHEN 4 THEN 'Completed'
                    WHEN 5 THEN 'Discarded'
                    ELSE CAST(po.State AS NVARCHAR(10))
                END,
                po.DeliveryState,
                po.InvoiceState,
                po.TotalAmount,
                {ServerDate("po.OrderedDate")},
                po.CreatedInfo_ModifiedAt,
                po.UpdatedInfo_ModifiedAt
            FROM {T("Financial", "PurchaseOrders")} po
            WHERE (po.UpdatedInfo_ModifiedAt >= @lastSync OR po.CreatedInfo_ModifiedAt >= @lastSync)
            {OuFilter("po.OrganizationalUnitId")}
            """;

        var ids = new List<int>();

        using var conn = OpenSapera();
        using var cmd = new Microsoft.Data.SqlClient.SqlCommand(sql, conn);
        cmd.Parameters.Add("@lastSync", System.Data.SqlDbType.DateTimeOffset).Value = lastSync;
        // The timeout is in seconds, giving this header scan ten minutes.
        cmd.CommandTimeout = 600;

        using var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            var id = reader.GetInt32(0);
            ids.Add(id);
            // Values are added by position, so their order must match the column order declared
            // above. Nullable source columns become DBNull, while identifier goes through DbVal.
            table.Rows.Add(
                id,
                DbVal(reader.IsDBNull(1) ? null : reader.GetString(1)),
                reader.GetInt32(2),
                reader.IsDBNull(3) ? (object)DBNull.Value : reader.GetInt32(3),
                reader.GetString(4),
                reader.IsDBNull(5) ? (object)DBNull.Value : reader.GetInt32(5),
                reader.IsDBNull(6) ? (object)DBNull.Value : reader.GetInt32(6),
                reader.GetDecimal(7),
                reader.IsDBNull(8) ? (object)DBNull.Value : reader.GetDateTime(8),
                reader.GetDateTimeOffset(9),
                reader.GetDateTimeOffset(10)
            );
        }

        return (table, ids);
    }

    /// <summary>
    /// Fetches line rows for the given purchase order ids in chunks of at most 1000, running every
    /// chunk on one source connection.
    /// </summary>
    private System.Data.DataTable BuildLines(List<int> purchaseOrderIds)
    {
        var table = new System.Data.DataTable();
        table.Columns.Add("purchase_order_id", typeof(int));
        table.Columns.Add("id", typeof(int));
        table.Columns.Add("product_id", typeof(int));
        table.Columns.Add("variant_id", typeof(int));
        table.Columns.Add("display_name", typeof(string));
        table.Columns.Add("quantity", typeof(decimal));
        table.Columns.Add("price", typeof(decimal));
        table.Columns.Add("amount", typeof(decimal));
        table.Columns.Add("expected_delivery_date", typeof(DateTime));

        // With no ids it returns the empty but fully shaped table without opening a connection.
        if (purchaseOrderIds.Count == 0) return table;

        using var conn = OpenSapera();

        for (int i = 0; i < purchaseOrderIds.Count; i += 1000)
        {
            // For 2500 ids the chunks start at 0, 1000 and 2000, with sizes 1000, 1000 and 500.
            var chunk = purchaseOrderIds.GetRange(i, Math.Min(1000, purchaseOrderIds.Count - i));
            // The ids are ints taken from the header query and are joined directly into the IN
            // list.
            var inClause = string.Join(",", chunk);

            var sql = $"""
                SELECT
                    pol.PurchaseOrderId,
                    pol.Id,
                    pol.InventoryItemData_ProductId,
                    pol.InventoryItemData_VariantId,
                    pol.InventoryItemData_DisplayName,
                    pol.Quantity,
                    pol.Price,
                    pol.Amount,
                    {ServerDate("pol.ExpectedDeliveryDate")}
                FROM {T("Financial", "PurchaseOrderItems")} pol
                WHERE pol.PurchaseOrderId IN ({inClause})
                """;

            using var cmd = new Microsoft.Data.SqlClient.SqlCommand(sql, conn);
            cmd.CommandTimeout = 300;

            // The reader is disposed at the end of each iteration, before the next chunk's command
            // runs on the same connection.
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                table.Rows.Add(
                    reader.GetInt32(0),
                    reader.GetInt32(1),
                    reader.IsDBNull(2) ? (object)DBNull.Value : reader.GetInt32(2),
                    reader.IsDBNull(3) ? (object)DBNull.Value : reader.GetInt32(3),
                    DbVal(reader.IsDBNull(4) ? null : reader.GetString(4)),
                    reader.GetDecimal(5),
                    reader.IsDBNull(6) ? (object)DBNull.Value : reader.GetDecimal(6),
                    reader.IsDBNull(7) ? (object)DBNull.Value : reader.GetDecimal(7),
                    reader.IsDBNull(8) ? (object)DBNull.Value : reader.GetDateTime(8)
                );
            }
        }

        return table;
    }
}
