using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>Bridge: which Pos till line came from which sales order. Full replace on each sync.</summary>
internal class PosSalesOrderLinksSync : BasePowerBiSync
{
	public override string EntityName => "bridge_pos_item_sales_order";

	public PosSalesOrderLinksSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

	/// <summary>
	/// Every row is checked against Financial.SalesOrders through the INNER JOIN. A link whose
	/// order id has no matching sales order is dropped. The OU filter applies to the order's OU,
	/// not the till's.
	/// </summary>
	public override int Sync()
	{
		// Filled by position, so the order must stay source_type, source_id, sales_order_id to
		// match the SELECT.
		var table = new DataTable();
		table.Columns.Add("source_type", typeof(string));
		table.Columns.Add("source_id", typeof(int));
		table.Columns.Add("sales_order_id", typeof(int));

		// source_type: SaleItem, SaleReturnItem or SaleRefundItem. A till line belongs to a sales
		// order only when its key form says so (ConvertSource_ParentSourceKind = 1).
		// For returns: the new lines (manual) carry the key themselves, the old lines (the ones
		// subtracted as a negative pair) get it through OriginalSaleItem_Id. Refunds have no key
		// of their own — they sit at the origin line.
		var sql = $@"
			WITH links AS (
				SELECT N'SaleItem' AS source_type, si.Id AS source_id, si.ConvertSource_ParentSourceId AS sales_order_id
				FROM {T("Pos", "SaleItems")} si
				WHERE si.ConvertSource_ParentSourceKind = 1
				UNION ALL
				SELECT N'SaleReturnItem', ri.Id,
					CASE WHEN ri.ConvertSource_ParentSourceKind = 1 THEN ri.ConvertSource_ParentSourceId ELSE osi.ConvertSource_ParentSourceId END
				FROM {T("Pos", "SaleReturnItems")} ri
				LEFT JOIN {T("Pos", "SaleItems")} osi ON osi.Id = ri.OriginalSaleItem_Id
				WHERE ri.ConvertSource_ParentSourceKind = 1 OR osi.ConvertSource_ParentSourceKind = 1
				UNION ALL
				SELECT N'SaleRefundItem', rf.Id, si.ConvertSource_ParentSourceId
				FROM {T("Pos", "SaleRefundItems")} rf
				INNER JOIN {T("Pos", "SaleItems")} si ON si.Id = rf.SaleItem_Id
				WHERE si.ConvertSource_ParentSourceKind = 1
			)
			SELECT l.source_type, l.source_id, l.sales_order_id
			FROM links l
			INNER JOIN {T("Financial", "SalesOrders")} so ON so.Id = l.sales_order_id
			WHERE 1 = 1
				{OuFilter("so.OrganizationalUnitId")}";

		// A return line whose own key form is 1 takes its own ParentSourceId. Otherwise it takes
		// the original sale line's, so each return yields at most one row. The LEFT JOIN keeps
		// returns that have no original line when they carry the key themselves.
		Log("Querying till lines that came from a sales order...");
		using (var saperaConn = OpenSapera())
		using (var cmd = new SqlCommand(sql, saperaConn) { CommandTimeout = 300 })
		using (var reader = cmd.ExecuteReader())
			LoadByOrdinal(table, reader);

		// A full replace means links whose sales order is deleted, or moves outside the OU filter,
		// are removed on the next run.
		using var azureSql = OpenAzureSql();
		return BulkReplace(azureSql, table, "bridge_pos_item_sales_order");
	}
}
