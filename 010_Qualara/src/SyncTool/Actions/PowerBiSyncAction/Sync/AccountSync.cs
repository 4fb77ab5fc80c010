/*
 * Reads the full chart of accounts from Sapera into an in-memory table and upserts it into
 * dim_accounts keyed on account_id, with no watermark state involved. The SQL turns account kind
 * codes into names and derives a number range for each summing account.
 */
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>
/// dim_accounts — chart of accounts. Small (hundreds of rows), so this does
/// a full select → upsert every run rather than tracking incremental state.
/// </summary>
internal class AccountSync : BasePowerBiSync
{
	public override string EntityName => "dim_accounts";

	public AccountSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

	public override int Sync()
	{
		var staging = new DataTable();
		staging.Columns.Add("account_id", typeof(int));
		staging.Columns.Add("number", typeof(int));
		staging.Columns.Add("display_name", typeof(string));
		staging.Columns.Add("account_kind", typeof(string));
		staging.Columns.Add("is_deleted", typeof(bool));
		staging.Columns.Add("sum_from_number", typeof(int));
		staging.Columns.Add("sum_to_number", typeof(int));

		// Unknown AccountKind codes pass through as their number text, so 7 becomes '7'. The range
		// columns apply only to kinds 2 and 3. A SumFrom account numbered 3999 whose
		// AccountFromNumber is 3000 gets the range 3000 to 3999, and every other kind gets NULL.
		var sql = $@"
			SELECT
				a.Id,
				a.Number,
				a.DisplayName,
				CASE a.AccountKind
					WHEN 1 THEN 'Heading'
					WHEN 2 THEN 'SumFrom'
					WHEN 3 THEN 'SumInterval'
					WHEN 4 THEN 'ProfitAndLoss'
					WHEN 5 THEN 'BalanceSheet'
					ELSE CAST(a.AccountKind AS NVARCHAR(20))
				END,
				CASE WHEN a.DeleteInfo_At IS NOT NULL THEN 1 ELSE 0 END,
				CASE a.AccountKind
					WHEN 2 THEN sf.AccountFromNumber
					WHEN 3 THEN si.AccountFromNumber
					ELSE NULL
				END,
				CASE a.AccountKind
					WHEN 2 THEN a.Number
					WHEN 3 THEN si.AccountToNumber
					ELSE NULL
				END
			FROM {T("Accounting", "Accounts")} a
			LEFT OUTER JOIN {T("Accounting", "SumFromAccounts")} sf ON a.Id = sf.Id
			LEFT OUTER JOIN {T("Accounting", "SumIntervalAccounts")} si ON a.Id = si.Id";

		Log("Querying chart of accounts from Sapera...");
		using (var sapera = OpenSapera())
		using (var cmd = new SqlCommand(sql, sapera))
		using (var reader = cmd.ExecuteReader())
		{
			while (reader.Read())
			{
				// Columns 0 to 4 are read without null checks, so Id, Number, DisplayName, the
				// kind name and the deleted flag must be non-null in the source. Only the two
				// range columns map NULL to DBNull.
				staging.Rows.Add(
					reader.GetInt32(0),
					reader.GetInt32(1),
					reader.GetString(2),
					reader.GetString(3),
					reader.GetInt32(4) == 1,
					reader.IsDBNull(5) ? System.DBNull.Value : (object)reader.GetInt32(5),
					reader.IsDBNull(6) ? System.DBNull.Value : (object)reader.GetInt32(6)
				);
			}
		}

		Log($"Fetched {staging.Rows.Count} accounts — upserting...");
		using var azure = OpenAzureSql();
		return BulkUpsert(azure, staging, "dim_accounts", "account_id");
	}
}
