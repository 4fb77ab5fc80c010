using Microsoft.Data.SqlClient;
using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>
/// Full-replace snapshot of remaining FIFO stock layers per unit, product, variant and instance.
/// </summary>
internal class StockAgingSync : BasePowerBiSync {
   public override string EntityName => "fact_stock_aging";

   public StockAgingSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

   public override int Sync() {
      // Column order must match the SELECT order, since rows are loaded by ordinal.
      var staging = new DataTable();
      staging.Columns.Add("ou_id", typeof(int));
      staging.Columns.Add("product_id", typeof(int));
      staging.Columns.Add("variant_id", typeof(int));
      staging.Columns.Add("instance_id", typeof(int));
      staging.Columns.Add("effective_date", typeof(DateTime));
      staging.Columns.Add("remaining_qty", typeof(decimal));
      staging.Columns.Add("remaining_value", typeof(decimal));

      /*
			 * Slice-level aging (aldersfordelt lager) — a STATE, synced with full replace.
			 *
			 * Grain: EFFECTIVE receipt LAYERS (positive entries), keyed by effective date. FIFO attributes
			 *   the oldest layers first, so the remaining split is computed in SQL right here. Sum(remaining)
			 *   per OU/product/variant/instance reconciles to the classic positive slice.
			 *
			 * FIFO within slice: group ALL entries of the slice, total_out = outflows,
			 *   consume receipts FIFO. Only slices with net > 0 emit rows → no negative leftovers.
			 *   Value = remaining × wavg-cost, which is an APPROXIMATION after consumption.
			 *
			 * Effective date: the settled original's StockDate — depth-1 hop via LEFT JOIN.
			 */
      string sql = $@"
			WITH e AS (
				SELECT
					se.Id,
					se.OrganizationalUnitId AS ou,
					se.Product_Id AS product,
					ISNULL(se.ProductVariant_Id, 0) AS variant,
					ISNULL(se.ProductInstance_Id, 0) AS instance,
					se.Count AS qty,
					se.CostAmount AS cost_amount,
					-- Effective date: settled original's StockDate (depth-1 pointer) else own StockDate.
					CAST(COALESCE(tgt.StockDate, se.StockDate) AS DATE) AS eff_date
				FROM {T("Inventory", "StockEntries")} se
				LEFT JOIN {T("Inventory", "StockEntries")} tgt ON tgt.Id = se.SettledEntryId
				-- No Kind filter. Kind 4 is nominally 'Reserve', but it ALSO carries real stock movements — an
				-- instance/serialised sale is recorded as Kind 4 with a negative Count (source InvoiceItem).
				-- Excluding Kind 4 dropped those sales, so received instances stayed as phantom on-hand and the
				-- FIFO stock value came out ~5x too high (46M vs the reconciled 9.3M). Include every kind so the
				-- aging matches fact_stock_entries / [Lagerværdi]; pure reservations carry Count 0 (the reserve is
				-- in the separate ReservedCount column), so they add nothing to the net.
				WHERE 1 = 1
					{OuFilter("se.OrganizationalUnitId")}
			),
			grp AS (
				SELECT ou, product, variant, instance,
					SUM(CASE WHEN qty < 0 THEN -qty ELSE 0 END) AS total_out,
					SUM(qty) AS net_qty,
					SUM(cost_amount) / NULLIF(SUM(qty), 0) AS wavg_cost
				FROM e
				GROUP BY ou, product, variant, instance
			),
			receipts AS (
				SELECT e.ou, e.product, e.variant, e.instance, e.eff_date, e.qty,
					SUM(e.qty) OVER (PARTITION BY e.ou, e.product, e.variant, e.instance ORDER BY e.eff_date, e.Id ROWS BETWEEN UNBOUNDED PRECEDING AND CURRENT ROW) AS cum_incl,
					SUM(e.qty) OVER (PARTITION BY e.ou, e.product, e.variant, e.instance ORDER BY e.eff_date, e.Id ROWS BETWEEN UNBOUNDED PRECEDING AND 1 PRECEDING) AS cum_before
				FROM e
				WHERE e.qty > 0
			),
			remaining AS (
				SELECT r.ou, r.product, r.variant, r.instance, r.eff_date, g.wavg_cost,
					CASE
						WHEN ISNULL(r.cum_before, 0) >= g.total_out THEN r.qty
						WHEN r.cum_incl <= g.total_out THEN 0
						ELSE r.cum_incl - g.total_out
					END AS remaining_qty
				FROM receipts r
				INNER JOIN grp g ON g.ou = r.ou AND g.product = r.product AND g.variant = r.variant AND g.instance = r.instance
				WHERE g.net_qty > 0
			)
			SELECT ou, product,
				NULLIF(variant, 0) AS variant_id,
				NULLIF(instance, 0) AS instance_id,
				eff_date,
				SUM(remaining_qty) AS remaining_qty,
				CAST(SUM(remaining_qty * wavg_cost) AS DECIMAL(18, 2)) AS remaining_value
			FROM remaining
			WHERE remaining_qty > 0
			GROUP BY ou, product, variant, instance, eff_date";

      Log("Computing FIFO stock aging (aldersfordelt lager)...");

      using (var sc = OpenSapera()) {
         using var cmd = new SqlCommand(sql, sc);
         cmd.CommandTimeout = 600;
         using var r = cmd.ExecuteReader();

         LoadByOrdinal(staging, r);
      }

      Log($"{staging.Rows.Count} aged stock layers — replacing...");

      using var azure = OpenAzureSql();
      // The target is replaced even when no layers came back, unlike the reference syncs, which
      // skip an empty result.
      return BulkReplace(azure, staging, "fact_stock_aging");
   }
}
