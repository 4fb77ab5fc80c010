/*
 * replaces the whole dim_product_sales_price_values table at most about once a day, from the
 * source rows whose sales price is set and non-zero. Sync checks a state entry kept apart from
 * EntityName, streams the query result straight into BulkReplaceFromReader, and records the new
 * timestamp only after that returns.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>
/// syncs the current sales price per product and org. unit from Inventory.ProductSalesPriceValues.
/// rows without a sales price (null or zero) are skipped.
///
/// strategy: full replace daily.
/// </summary>
internal class ProductSalesPriceValuesSync : BasePowerBiSync
{
    private const string DailyStateName = "dim_product_sales_price_values_replaced";

    public override string EntityName => "dim_product_sales_price_values";

    public ProductSalesPriceValuesSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
        : base(ctx, stateManager)
    { }

    public override int Sync()
    {
        var lastDailySync = StateManager.GetLastSyncAt(DailyStateName);
        // the window is 20 hours, not 24. A replace finished at 06:00 UTC blocks a run at 20:00
        // the same day (14 hours later) but not one at 04:00 the next day (22 hours later), so a
        // run that starts a little earlier than yesterday's still replaces.
        if (lastDailySync > DateTimeOffset.UtcNow.AddHours(-20))
        {
            Log($"Sales price values replaced {SinceText(lastDailySync)} — next replace tomorrow.");
            return 0;
        }

        Log($"Querying current sales prices per product and org. unit (full replace)...");
        string sql = $@"
			SELECT
				v.Id,
				v.ProductId,
				v.OrganizationalUnitId,
				v.SalesPriceAmount
			FROM {T("Inventory", "ProductSalesPriceValues")} v
			WHERE v.SalesPriceAmount IS NOT NULL AND v.SalesPriceAmount <> 0
			{OuFilter("v.OrganizationalUnitId")}";

        // the source reader stays open while the Azure side is written; the using declarations
        // dispose all four objects, in reverse order, when Sync ends.
        using var saperaConn = OpenSapera();
        using var cmd = new SqlCommand(sql, saperaConn) { CommandTimeout = 600 };
        using var reader = cmd.ExecuteReader();
        using var azure = OpenAzureSql();

        var schema = BuildSchema();
        int total = BulkReplaceFromReader(azure, reader, schema, "dim_product_sales_price_values",
            rows => Log($"  {rows:N0} sales prices..."));

        // this is written only after the replace returns, so a failure above keeps the old
        // timestamp and the next run tries again.
        StateManager.SetLastSyncAt(DailyStateName, DateTimeOffset.UtcNow);
        Log($"Replaced {total:N0} sales prices.");

        return total;
    }

    private static DataTable BuildSchema()
    {
        return new DataTable
        {
            Columns =
            {
                { "id", typeof(int) },
                { "product_id", typeof(int) },
                { "ou_id", typeof(int) },
                { "sales_price_amount", typeof(decimal) }
            }
        };
    }
}
