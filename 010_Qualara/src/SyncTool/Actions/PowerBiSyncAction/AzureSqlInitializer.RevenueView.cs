/*
 * Builds the SQL that creates or replaces the fact_realized_revenue_lines view, which stacks stock
 * entries and non-stock entries into one row shape with UNION ALL. Both halves inner-join
 * dim_products, so entries without a matching product drop out. Both apply the same sale-type
 * source filter and flip quantities and amounts in sign. Both link each line to a sales order by
 * three routes. The tz argument is spliced into both AT TIME ZONE clauses, and sale_hour is taken
 * from created_at after that conversion.
 */
using System.Collections.Immutable;
using Qualara.Core.Logging;
using Qualara.Core;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction;

internal partial class AzureSqlInitializer
{
	/// <summary>
	/// Returns the statement text without running it. UNION ALL matches columns by position, so
	/// both SELECT lists must keep the same order and compatible types; that is why the non-stock
	/// half casts NULL to INT and NVARCHAR(41) for the columns it lacks. Non-stock rows have no
	/// stored cost amount, so it is rebuilt as -cost_price * quantity: quantity -3 at cost price 10
	/// gives 30. effective_date falls back to financial_date, then to the stock or registration
	/// date. included_in_db uses the per-entry override when set, otherwise the inverse of
	/// excluded_from_db_dg.
	/// </summary>
	private static string BuildViewFactRealizedRevenueLines(string tz)
	{
		// Quantities and amounts are negated, and db_amount is cost minus ex-VAT sales before
		// negation, which equals negated sales minus negated cost. For example, count -2,
		// sales_amount_ex_vat -200 and cost_amount -120 give quantity 2, sales 200, cost 120 and
		// db_amount 80. The sales order comes from a direct order line first, then the order line
		// behind an invoice line, then the bridge table. With no order the type name is Ingen, and
		// an order without a type gives Uden type. SaleOrderItem lines count only once
		// financial_date is set, and the Qualara_Gift_Card category is excluded.
		return $@"
		CREATE OR ALTER VIEW fact_realized_revenue_lines AS
		SELECT
			N'stock'                                                AS source,
			ISNULL(se.effective_date, ISNULL(se.financial_date, se.stock_date)) AS effective_date,
			DATEPART(HOUR, se.created_at AT TIME ZONE '{tz}')       AS sale_hour,
			se.financial_date,
			se.stock_date,
			se.ou_id,
			se.product_id,
			se.variant_id,
			se.instance_id,
			se.customer_actor_id                                    AS actor_id,
			se.source_type,
			se.source_id,
			-se.count                                               AS quantity,
			se.sales_price,
			se.cost_price,
			-se.sales_amount                                        AS sales_amount,
			-se.sales_amount_ex_vat                                 AS sales_amount_ex_vat,
			-se.cost_amount                                         AS cost_amount,
			-se.discount_amount                                     AS discount_amount,
			CAST(se.cost_amount - se.sales_amount_ex_vat AS DECIMAL(28,4)) AS db_amount,
			se.operator_id,
			se.original_operator_id,
			se.source_ou_id,
			se.stock_location_id,
			se.key_product_ou,
			se.key_stock_appendix,
			CAST(COALESCE(se.include_in_db_override, CASE WHEN p.excluded_from_db_dg = 1 THEN 0 ELSE 1 END) AS BIT) AS included_in_db,
			so.id                                                   AS sales_order_id,
			CASE WHEN so.id IS NULL THEN N'Ingen' ELSE COALESCE(sot.display_name, N'Uden type') END AS sales_order_type_name
		FROM fact_stock_entries se
		INNER JOIN dim_products p ON p.product_id = se.product_id
		LEFT JOIN dim_product_categories pc ON pc.id = p.category_id
		LEFT JOIN fact_sales_order_lines sol ON se.source_type = 'SaleOrderItem' AND sol.id = se.source_id
		LEFT JOIN fact_invoice_lines il ON se.source_type = 'InvoiceItem' AND il.id = se.source_id
		LEFT JOIN fact_sales_order_lines isol ON isol.id = il.sales_order_item_id
		LEFT JOIN bridge_pos_item_sales_order pso ON pso.source_type = se.source_type AND pso.source_id = se.source_id
		LEFT JOIN fact_sales_orders so ON so.id = COALESCE(sol.sales_order_id, isol.sales_order_id, pso.sales_order_id)
		LEFT JOIN dim_sales_order_types sot ON sot.id = so.sales_order_type_id
		WHERE se.source_type IN ('InvoiceItem','SaleOrderItem','SaleItem','SaleRefundItem','SaleReturnItem')
		  AND (se.source_type <> 'SaleOrderItem' OR se.financial_date IS NOT NULL)
		  AND se.is_instance_purchase = 0
		  AND se.count <> 0
		  AND COALESCE(se.include_in_revenue_override, p.included_in_revenue) = 1
		  AND (pc.identifier IS NULL OR pc.identifier <> 'Qualara_Gift_Card')

		UNION ALL

		SELECT
			N'non_stock'                                                            AS source,
			ISNULL(nse.effective_date, ISNULL(nse.financial_date, nse.registration_date)) AS effective_date,
			DATEPART(HOUR, nse.created_at AT TIME ZONE '{tz}')                      AS sale_hour,
			nse.financial_date,
			nse.registration_date                                                   AS stock_date,
			nse.ou_id,
			nse.product_id,
			nse.variant_id,
			nse.instance_id,
			nse.customer_actor_id                                                   AS actor_id,
			nse.source_type,
			nse.source_id,
			-nse.quantity                                                           AS quantity,
			nse.sales_price,
			nse.cost_price,
			-nse.sales_amount                                                       AS sales_amount,
			-nse.sales_amount_ex_vat                                                AS sales_amount_ex_vat,
			CAST(-nse.cost_price * nse.quantity AS DECIMAL(28,4))                  AS cost_amount,
			-nse.discount_amount                                                    AS discount_amount,
			CAST(nse.cost_price * nse.quantity - nse.sales_amount_ex_vat AS DECIMAL(28,4)) AS db_amount,
			nse.operator_id,
			nse.original_operator_id,
			nse.source_ou_id,
			CAST(NULL AS INT)                                                       AS stock_location_id,
			nse.key_product_ou,
			CAST(NULL AS NVARCHAR(41))                                              AS key_stock_appendix,
			CAST(COALESCE(nse.include_in_db_override, CASE WHEN p.excluded_from_db_dg = 1 THEN 0 ELSE 1 END) AS BIT) AS included_in_db,
			so.id                                                                   AS sales_order_id,
			CASE WHEN so.id IS NULL THEN N'Ingen' ELSE COALESCE(sot.display_name, N'Uden type') END AS sales_order_type_name
		FROM fact_non_stock_entries nse
		INNER JOIN dim_products p ON p.product_id = nse.product_id
		LEFT JOIN dim_product_categories pc ON pc.id = p.category_id
		LEFT JOIN fact_sales_order_lines sol ON nse.source_type = 'SaleOrderItem' AND sol.id = nse.source_id
		LEFT JOIN fact_invoice_lines il ON nse.source_type = 'InvoiceItem' AND il.id = nse.source_id
		LEFT JOIN fact_sales_order_lines isol ON isol.id = il.sales_order_item_id
		LEFT JOIN bridge_pos_item_sales_order pso ON pso.source_type = nse.source_type AND pso.source_id = nse.source_id
		LEFT JOIN fact_sales_orders so ON so.id = COALESCE(sol.sales_order_id, isol.sales_order_id, pso.sales_order_id)
		LEFT JOIN dim_sales_order_types sot ON sot.id = so.sales_order_type_id
		WHERE nse.source_type IN ('InvoiceItem','SaleOrderItem','SaleItem','SaleRefundItem','SaleReturnItem')
		  AND (nse.source_type <> 'SaleOrderItem' OR nse.financial_date IS NOT NULL)
		  AND nse.kind IN (1, 3, 5)
		  AND nse.quantity <> 0
		  AND COALESCE(nse.include_in_revenue_override, p.included_in_revenue) = 1
		  AND (pc.identifier IS NULL OR pc.identifier <> 'Qualara_Gift_Card')";
	}
}
