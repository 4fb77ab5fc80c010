/*
 * Keeps dim_purchase_quantity_settings in step with the per-product and per-variant purchase
 * quantity settings in the source Inventory tables. When no sync has been recorded and the
 * checkpoint equals DateTimeOffset.MinValue, BuildStaging loads every setting and BulkReplace
 * swaps the whole table. Otherwise GetChangedProductIds finds the products updated since the
 * checkpoint. Their existing target rows are deleted, and their current settings are staged and
 * upserted by id. BuildStaging fills one table from two sources, LoadProductSettings and
 * LoadVariantSettings, and both must add values in the table's column order.
 */
using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

internal class PurchaseQuantitySettingsSync : BasePowerBiSync
{
    public override string EntityName => "dim_purchase_quantity_settings";

    public PurchaseQuantitySettingsSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
        : base(ctx, stateManager) { }

    public override int Sync()
    {
        var lastSync = StateManager.GetLastSyncAt(EntityName);

        // MinValue marks a first run, so a full load is used instead of a change query.
        if (lastSync == DateTimeOffset.MinValue)
        {
            Log("Querying purchase quantity settings (full replace, first run)...");
            var staging = BuildStaging(null);

            if (staging.Rows.Count == 0) { Log("No purchase quantity settings found."); return 0; }

            Log($"Fetched {staging.Rows.Count} purchase quantity settings — replacing...");
            using var azure = OpenAzureSql();
            return BulkReplace(azure, staging, "dim_purchase_quantity_settings");
        }
        else
        {
            Log($"Querying changed products for purchase quantity settings sync ({SinceText(lastSync)})...");
            var productIds = GetChangedProductIds(lastSync);

            if (productIds.Count == 0) { Log("No purchase quantity settings changes."); return 0; }

            Log($"{productIds.Count} products changed — resyncing their purchase quantity settings...");
            var staging = BuildStaging(productIds);

            using var azure = OpenAzureSql();
            // Deleting first removes target rows for settings that no longer exist in the source
            // for a changed product. Products now marked deleted lose their rows here and are not
            // re-added, because both staging queries skip them.
            DeleteSettingsForProducts(azure, productIds);
            return BulkUpsert(azure, staging, "dim_purchase_quantity_settings", "id");
        }
    }

    /// <summary>
    /// Returns the ids of products whose UpdatedAt is at or after lastSync. Deleted products are
    /// not filtered out here, so their rows are still deleted later.
    /// </summary>
    private List<int> GetChangedProductIds(DateTimeOffset lastSync)
    {
        var ids = new List<int>();
        var sql = "SELECT Id FROM " + T("Inventory", "Products") + " WHERE UpdatedAt >= @lastSync";

        using var conn = OpenSapera();
        using var cmd = new Microsoft.Data.SqlClient.SqlCommand(sql, conn);
        cmd.Parameters.Add("@lastSync", System.Data.SqlDbType.DateTimeOffset).Value = lastSync;
        cmd.CommandTimeout = 120;

        using var reader = cmd.ExecuteReader();
        while (reader.Read()) ids.Add(reader.GetInt32(0));

        return ids;
    }

    private void DeleteSettingsForProducts(
        Microsoft.Data.SqlClient.SqlConnection azure,
        List<int> productIds)
    {
        // Chunk in lots of 1000 to keep the IN list short
        for (int i = 0; i < productIds.Count; i += 1000)
        {
            var chunk = productIds.GetRange(i, Math.Min(1000, productIds.Count - i));
            var inClause = string.Join(",", chunk);
            // The ids are ints, so the IN list is built by joining them directly.
            Execute(azure, $"DELETE FROM dim_purchase_quantity_settings WHERE product_id IN ({inClause})");
        }
    }

    /// <summary>
    /// A null list loads all settings with one query per source. A list is processed in chunks of
    /// 1000 product ids, and each chunk queries both product and variant settings.
    /// </summary>
    private System.Data.DataTable BuildStaging(List<int>? productIds)
    {
        var table = new System.Data.DataTable();
        table.Columns.Add("id", typeof(int));
        table.Columns.Add("product_id", typeof(int));
        table.Columns.Add("variant_id", typeof(int));
        table.Columns.Add("ou_id", typeof(int));
        table.Columns.Add("min_quantity", typeof(int));
        table.Columns.Add("max_quantity", typeof(int));
        table.Columns.Add("delivery_packet_size", typeof(int));
        table.Columns.Add("use_settings", typeof(bool));

        if (productIds == null)
        {
            LoadProductSettings(table, null);
            LoadVariantSettings(table, null);
        }
        else
        {
            for (int i = 0; i < productIds.Count; i += 1000)
            {
                var chunk = productIds.GetRange(i, Math.Min(1000, productIds.Count - i));
                LoadProductSettings(table, chunk);
                LoadVariantSettings(table, chunk);
            }
        }

        return table;
    }

    private void LoadProductSettings(System.Data.DataTable staging, List<int>? productIds)
    {
        // An empty filter leaves the query unrestricted for the full load.
        var filter = productIds == null ? ""
            : $"AND pqs.OwnerId IN ({string.Join(",", productIds)})";

        var sql = $"""
            SELECT
                pqs.Id,
                pqs.OwnerId         AS product_id,
                NULL                AS variant_id,
                pqs.OrganizationalUnitId,
                pqs.MinQuantity,
                pqs.MaxQuantity,
                pqs.DeliveryPacketSize,
                p.UsePurchaseQuantitySettings
            FROM {T("Inventory", "ProductPurchaseQuantitySettings")} pqs
            JOIN {T("Inventory", "Products")} p ON p.Id = pqs.OwnerId
            WHERE p.DeleteInfo_At IS NULL
            {filter}
            """;

        // Each call opens its own source connection, so a chunked run opens two connections per
        // chunk.
        using var conn = OpenSapera();
        using var cmd = new Microsoft.Data.SqlClient.SqlCommand(sql, conn);
        cmd.CommandTimeout = 300;

        using var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            // Product-level rows leave variant_id as DBNull, and DeliveryPacketSize is the only
            // setting read as nullable.
            staging.Rows.Add(
                reader.GetInt32(0), reader.GetInt32(1), DBNull.Value,
                reader.GetInt32(3), reader.GetInt32(4), reader.GetInt32(5),
                reader.IsDBNull(6) ? DBNull.Value : reader.GetInt32(6),
                reader.GetBoolean(7)
            );
        }
    }

    private void LoadVariantSettings(System.Data.DataTable staging, List<int>? productIds)
    {
        var filter = productIds == null ? ""
            : $"AND pv.ProductId IN ({string.Join(",", productIds)})";

        var sql = $"""
            SELECT
                -pvqs.Id            AS id,
                pvqs.OwnerId        AS variant_id_raw,
                pv.ProductId        AS product_id,
                pvqs.OrganizationalUnitId,
                pvqs.MinQuantity,
                pvqs.MaxQuantity,
                pvqs.DeliveryPacketSize,
                p.UsePurchaseQuantitySettings
            FROM {T("Inventory", "ProductVariantPurchaseQuantitySettings")} pvqs
            JOIN {T("Inventory", "ProductVariants")} pv ON pv.Id = pvqs.OwnerId
            JOIN {T("Inventory", "Products")} p ON p.Id = pv.ProductId
            WHERE p.DeleteInfo_At IS NULL
            {filter}
            """;

        using var conn = OpenSapera();
        using var cmd = new Microsoft.Data.SqlClient.SqlCommand(sql, conn);
        cmd.CommandTimeout = 300;

        using var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            // The query returns the variant id before the product id, while the table lists
            // product_id before variant_id, so reader columns 2 and 1 are added in swapped order.
            staging.Rows.Add(
                reader.GetInt32(0), reader.GetInt32(2), reader.GetInt32(1),
                reader.GetInt32(3), reader.GetInt32(4), reader.GetInt32(5),
                reader.IsDBNull(6) ? DBNull.Value : reader.GetInt32(6),
                reader.GetBoolean(7)
            );
        }
    }
}
