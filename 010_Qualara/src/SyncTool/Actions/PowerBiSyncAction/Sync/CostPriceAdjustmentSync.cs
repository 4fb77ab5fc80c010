using System;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// fact_cost_price_adjustments: the cost price corrections of stock entries (the Inventory client's
	/// StockEntryCostPriceAdjustmentRecord: StockEntryId, SourceEntryId, CostPriceBefore/After, CreatedAt,
	/// IsAccountingHandled) with the adjusted entry's OU, product, appendix and stock date (StockEntries/StockAppendixes,
	/// as StockEntriesSync reads them). Replaced whole, because IsAccountingHandled changes after the row is written.
	/// The table name StockEntryCostPriceAdjustmentRecords follows the client type and is not confirmed against a
	/// database; is_stock_draft_booked is left empty (no source known).
	/// </summary>
	internal class CostPriceAdjustmentSync : SourceQuerySync
	{
		public override string EntityName => "fact_cost_price_adjustments";

		public CostPriceAdjustmentSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

		private static DataTable Schema() => Staging(
			("id", typeof(int)), ("stock_entry_id", typeof(int)), ("source_entry_id", typeof(int)), ("cost_price_before", typeof(decimal)),
			("cost_price_after", typeof(decimal)), ("created_at", typeof(DateTimeOffset)), ("is_accounting_handled", typeof(bool)),
			("ou_id", typeof(int)), ("product_id", typeof(int)), ("variant_id", typeof(int)), ("instance_id", typeof(int)),
			("metadata_record_id", typeof(int)), ("stock_appendix_no", typeof(int)), ("stock_date", typeof(DateTime)),
			("is_stock_draft_booked", typeof(bool)));

		public override int Sync()
		{
			Log("Querying cost price adjustments (full replace)...");
			var cutoff = Ctx.CutoffDate.HasValue ? $"AND se.StockDate >= '{Ctx.CutoffDate.Value:yyyy-MM-dd}'" : "";
			var sql = $@"
				SELECT r.Id, r.StockEntryId, r.SourceEntryId, r.CostPriceBefore, r.CostPriceAfter, r.CreatedAt, r.IsAccountingHandled,
					se.OrganizationalUnitId, se.Product_Id, se.ProductVariant_Id, se.ProductInstance_Id,
					sa.MetadataRecordId, sa.AppendixNo, {ServerDate("se.StockDate")}, CAST(NULL AS BIT)
				FROM {T("Inventory", "StockEntryCostPriceAdjustmentRecords")} r
				INNER JOIN {T("Inventory", "StockEntries")} se ON se.Id = r.StockEntryId
				LEFT JOIN {T("Inventory", "StockAppendixes")} sa ON sa.Id = se.Appendix_Id
				WHERE 1 = 1
				{cutoff}
				{OuFilter("se.OrganizationalUnitId")}";

			using SqlConnection remote = OpenSapera();
			using var cmd = new SqlCommand(sql, remote) { CommandTimeout = 1800 };
			using SqlDataReader reader = cmd.ExecuteReader();
			using var azure = OpenAzureSql();
			return BulkReplaceFromReader(azure, reader, Schema(), "fact_cost_price_adjustments");
		}
	}
}
