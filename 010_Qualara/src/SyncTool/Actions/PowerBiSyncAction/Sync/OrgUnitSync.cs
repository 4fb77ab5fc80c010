using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

internal class OrgUnitSync : BasePowerBiSync
{
	public override string EntityName => "dim_org_units";

	public OrgUnitSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

	/// <summary>
	/// OU rows are limited to Ctx.AccessibleOuIds and written by upsert on ou_id, not by replace.
	/// </summary>
	public override int Sync()
	{
		Log("Querying org units from Sapera...");

		var table = new DataTable();
		table.Columns.Add("ou_id", typeof(int));
		table.Columns.Add("display_name", typeof(string));
		table.Columns.Add("parent_ou_id", typeof(int));
		table.Columns.Add("supplier_ou_id", typeof(int));
		table.Columns.Add("price_ou_id", typeof(int));

		// The ids are joined into a comma-separated list and put straight into the IN (...)
		// clause, so each element must render as a plain integer.
		var ouIds = string.Join(",", Ctx.AccessibleOuIds);
		// supplier_ou_id = the organisation that sources this OU's stock (its main supplier OU).
		//   Null when the OU has no supplier config row.
		// price_ou_id = the OU whose sales-price settings this OU uses.
		//   Own id when there is no Inventory.SalesPriceOuSettings row or it has
		//   SalesPriceOrganizationalUnitId = null ("don't use another OU");
		//   otherwise the target OU.
		var sql = $@"
			SELECT
				ou.Id,
				ou.DisplayName,
				ou.ParentId,
				supp.SupplierOrganizationalUnitId,
				ISNULL(price.SalesPriceOrganizationalUnitId, ou.Id)
			FROM {T("Security", "OrganizationalUnits")} ou
			LEFT JOIN {T("Inventory", "EffectiveStockOrganizationalUnitToSupplierOrganizationalUnitView")} supp
				ON supp.StockOrganizationalUnitId = ou.Id
			LEFT JOIN {T("Inventory", "SalesPriceOuSettings")} price
				ON price.OrganizationalUnitId = ou.Id
			WHERE ou.Id IN ({ouIds})";

		using (var saperaConn = OpenSapera())
		using (var cmd = new SqlCommand(sql, saperaConn) { CommandTimeout = 120 })
		using (var reader = cmd.ExecuteReader())
		{
			// Column 4 is read without a null check because ISNULL always falls back to the OU's
			// own id. ParentId and the supplier OU are nullable and go through IsDBNull.
			// DisplayName is read as a non-null string.
			while (reader.Read())
				table.Rows.Add(
					reader.GetInt32(0),
					reader.GetString(1),
					reader.IsDBNull(2) ? System.DBNull.Value : (object)reader.GetInt32(2),
					reader.IsDBNull(3) ? System.DBNull.Value : (object)reader.GetInt32(3),
					reader.GetInt32(4));
		}

		Log($"Fetched {table.Rows.Count} org units — upserting...");
		using var azureSql = OpenAzureSql();
		// Upsert keyed on ou_id. Rows already in dim_org_units that are not in this batch are not
		// removed by this call.
		return BulkUpsert(azureSql, table, "dim_org_units", "ou_id");
	}
}
