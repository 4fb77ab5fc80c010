
/*
 * Builds an 18-month forecast of customer subscription income and fully replaces
 * fact_subscription_forecast with it. One query turns each non-deleted, unpaused subscription into
 * a per-occurrence amount. It expands that amount into billing months from the current UTC month
 * through 17 months later. The rows are buffered in a DataTable and passed to BulkReplace on the
 * Azure SQL connection.
 */
using Microsoft.Data.SqlClient;

using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
    /// <summary>
    /// Projects subscription INCOME for the current month + the next 17 (18 months total).
    ///
    /// Occurrence months are generated from NextRunAt (or StartPeriod / the sales subscription's StartAt) + period,
    /// capped at EndAt when set.
    /// </summary>
    class SubscriptionForecastSync : BasePowerBiSync
    {
        /// <summary>
        /// The same string appears literally as the target table in the BulkReplace call at the end
        /// of Sync.
        /// </summary>
        public override string EntityName => "fact_subscription_forecast";

        public SubscriptionForecastSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager)
        {
        }

        public override int Sync()
        {
            Log("Forecasting customer subscription income (18 months, full replace)...");

            DataTable dt = new DataTable();
            dt.Columns.Add("customer_actor_id", typeof(int));
            dt.Columns.Add("ou_id", typeof(int));
            dt.Columns.Add("billing_month", typeof(DateTime));
            // The base amount works like this: a fixed discount price replaces the item total;
            // otherwise a percent or absolute discount is applied to it; Factor_PriceFactor
            // (default 1) then scales it. Example: items summing 200 with Discount_Percent 10 give
            // 180, and a factor of 1.5 gives 270. With period kind 2, each month carries 270 ×
            // 4.345 = 1173.15. Null or zero amounts are dropped.
            dt.Columns.Add("amount_incl_vat", typeof(decimal));

            // One row per occurrence month. A 48-row tally (0..47) expands each subscription
            // into the months its period produces.
            // The line totals come from an outer-applied SUM over the subscription's items, each with its
            // first applicable price.
            string sql = $@"
			WITH base AS (
				SELECT
					cs.ActorId AS customer_actor_id,
					ss.OrganizationalUnitId AS ou_id,
					ss.Period AS period_kind,
					CAST(COALESCE(cs.NextRunAt, ss.NextRunAt, cs.StartPeriod, ss.StartAt) AS DATE) AS next_run,
					CAST(cs.EndAt AS DATE) AS end_at,
					CAST(
						CASE
							WHEN cs.Discount_FixedPrice IS NOT NULL THEN cs.Discount_FixedPrice
							WHEN cs.Discount_Percent   IS NOT NULL THEN ISNULL(items.total,0) * (100 - cs.Discount_Percent) / 100
							WHEN cs.Discount_Amount    IS NOT NULL THEN ISNULL(items.total,0) - cs.Discount_Amount
							ELSE ISNULL(items.total,0)
						END
						* ISNULL(cs.Factor_PriceFactor, 1) AS DECIMAL(28,4)) AS amount_incl_vat
				FROM {T("Financial", "CustomerSubscriptions")} cs
				INNER JOIN {T("Financial", "SalesSubscriptions")} ss ON ss.Id = cs.SubscriptionId
				OUTER APPLY (
					SELECT SUM(price.Amount * si.Quantity) AS total
					FROM {T("Financial", "SalesSubscriptionItems")} si
					OUTER APPLY (
						SELECT TOP 1 sp.Amount
						FROM {T("Inventory", "SalesPrices")} sp
						WHERE sp.ProductId = si.ProductId AND sp.IsApplicable = 1
						ORDER BY CASE WHEN sp.OrganizationalUnitId = ss.OrganizationalUnitId THEN 0 ELSE 1 END, sp.SalesPriceTypeId
					) price
					WHERE si.SubscriptionId = ss.Id
				) items
				WHERE cs.DeleteInfo_At IS NULL AND ss.DeleteInfo_At IS NULL AND ss.IsPaused = 0
					AND COALESCE(cs.NextRunAt, ss.NextRunAt, cs.StartPeriod, ss.StartAt) IS NOT NULL
			),
			nums AS (
				SELECT TOP (48) ROW_NUMBER() OVER (ORDER BY (SELECT NULL)) - 1 AS k
				FROM sys.all_objects
			),
			cur AS ( SELECT DATEFROMPARTS(YEAR(GETUTCDATE()), MONTH(GETUTCDATE()), 1) AS cur_month )
			SELECT
				b.customer_actor_id,
				b.ou_id,
				occ.dt AS billing_month,
				CAST(b.amount_incl_vat * occ.factor AS DECIMAL(28,4)) AS amount_incl_vat
			FROM base b
			CROSS JOIN cur
			CROSS APPLY (
				SELECT
					DATEADD(MONTH, n.k, DATEFROMPARTS(YEAR(b.next_run), MONTH(b.next_run), 1)) AS dt,
					CASE b.period_kind WHEN 1 THEN 30.0 WHEN 2 THEN 4.345 WHEN 3 THEN 2.173 ELSE 1.0 END AS factor,
					CASE b.period_kind WHEN 5 THEN 2 WHEN 6 THEN 3 WHEN 7 THEN 6 WHEN 8 THEN 12 ELSE 1 END AS months_per_period,
					n.k
				FROM nums n
			) occ
			WHERE b.amount_incl_vat IS NOT NULL AND b.amount_incl_vat <> 0
				AND ( b.period_kind IN (1,2,3,4) OR (occ.k % occ.months_per_period = 0) )
				AND occ.dt >= cur.cur_month
				AND occ.dt <= DATEADD(MONTH, 17, cur.cur_month)
				AND ( b.end_at IS NULL OR occ.dt <= b.end_at )";

            // Example: next_run three months before the current month, kind 7 (six months per
            // period), keeps k = 0, 6, 12, 18. That is months −3, +3, +9, +15 from now, and the
            // window keeps +3, +9 and +15. Kinds 1–4, and any kind outside 5–8, keep every month.
            // EndAt anywhere in a month keeps that month, since each month is compared by its
            // first day.
            using (SqlConnection sourceConn = this.OpenSapera())
            using (SqlCommand cmd = new SqlCommand(sql, sourceConn))
            {
                // The timeout is in seconds, so the projection query may run for five minutes.
                cmd.CommandTimeout = 300;
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Values are added in the DataTable's column order; ou_id is the only
                        // column read as nullable.
                        dt.Rows.Add(
                            reader.GetInt32(0),
                            reader.IsDBNull(1) ? (object)DBNull.Value : reader.GetInt32(1),
                            reader.GetDateTime(2),
                            reader.GetDecimal(3));
                    }
                }
            }

            Log($"Projected {dt.Rows.Count} subscription-month rows — replacing...");

            using var targetConn = this.OpenAzureSql();
            // The whole table is rebuilt from these rows, and BulkReplace's count is what Sync
            // returns.
            return this.BulkReplace(targetConn, dt, "fact_subscription_forecast");
        }
    }
}
