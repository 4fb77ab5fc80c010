/*
 * Copies settlement records changed since the last stored watermark from the source into
 * fact_pos_settlements. Sync logs the window, builds the whole change set in memory with
 * BuildStaging, and upserts it by id only when rows came back. Unlike sales, there is no chunked
 * full load: with no stored watermark, the same query simply runs from whatever value
 * GetLastSyncAt returns.
 */
using System;
using System.Data;
using Qualara.Core.Common;
using Hangfire;
using Microsoft.Data.SqlClient;

#nullable enable

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

internal class PosSettlementSync : BasePowerBiSync
{
	public override string EntityName => "fact_pos_settlements";

	public PosSettlementSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager)
	{
	}

	public override int Sync()
	{
		var lastSync = StateManager.GetLastSyncAt(EntityName);
		Log("Querying POS settlements (" + SinceText(lastSync) + ")...");

		var staging = BuildStaging(lastSync);
		// Returns 0 without opening a target connection when the window holds no settlements.
		if (staging.Rows.Count == 0) { Log("No changes."); return 0; }
		
		Log($"Fetched {staging.Rows.Count} settlements — upserting...");
		using var azure = OpenAzureSql();
		// The upsert result becomes the count returned to the caller.
		return BulkUpsert(azure, staging, "fact_pos_settlements", "id");
	}

	private DataTable BuildStaging(DateTimeOffset lastSync)
	{
		var dt = new DataTable();
		dt.Columns.Add("id",                       typeof(int));
		dt.Columns.Add("identifier",               typeof(string));
		dt.Columns.Add("cash_register_id",         typeof(int));
		dt.Columns.Add("ou_id",                    typeof(int));
		dt.Columns.Add("state",                    typeof(string));
		dt.Columns.Add("settlement_date",          typeof(DateTime));
		dt.Columns.Add("operator_name",            typeof(string));
		dt.Columns.Add("total_cash_amount",        typeof(decimal));
		dt.Columns.Add("expected_cash_amount",     typeof(decimal));
		dt.Columns.Add("difference_cash_amount",   typeof(decimal));
		dt.Columns.Add("accounting_appendix_no",   typeof(int));
		dt.Columns.Add("created_at",               typeof(DateTimeOffset));
		dt.Columns.Add("updated_at",               typeof(DateTimeOffset));

		// Numeric states become names in SQL, and any code outside the listed set passes through
		// as its number in text form. A row qualifies if either its created or its updated stamp
		// is at or after the watermark.
		var sql = $@"
			SELECT
				s.Id,
				s.Identifier,
				s.CashRegister_Id,
				s.OrganizationalUnitId,
				CASE s.State
					WHEN 1  THEN 'Draft'
					WHEN 3  THEN 'AppendicesCreated'
					WHEN 4  THEN 'AppendixesSent'
					WHEN 5  THEN 'AppendixesAccepted'
					WHEN 6  THEN 'GenerationFailed'
					WHEN 7  THEN 'ProcessingFailed'
					WHEN 8  THEN 'SendFailed'
					WHEN 9  THEN 'ReadyForProcessing'
					WHEN 10 THEN 'Discarded'
					WHEN 11 THEN 'Error'
					WHEN 12 THEN 'SendFailed'
					WHEN 13 THEN 'SendFailed'
					WHEN 14 THEN 'SendFailed'
					ELSE CAST(s.State AS NVARCHAR(10))
				END,
				{ServerDate("s.SettlementDate")},
				s.OperatorName,
				s.TotalCashAmount,
				s.ExpectedCashAmount,
				s.DifferenceCashAmount,
				s.AccountingAppendixNumber,
				s.CreatedInfo_ModifiedAt,
				s.UpdatedInfo_ModifiedAt
			FROM {T("PoS","Settlements")} s
			WHERE (s.UpdatedInfo_ModifiedAt >= @lastSync OR s.CreatedInfo_ModifiedAt >= @lastSync)
			{OuFilter("s.OrganizationalUnitId")}";

		// One source read for the whole window, with a timeout of 300 seconds.
		using var sapera = OpenSapera();
		using var cmd = new SqlCommand(sql, sapera);
		cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = lastSync;
		cmd.CommandTimeout = 300;
		using var r = cmd.ExecuteReader();

		while (r.Read())
		{
			// Only identifier, settlement_date, operator_name and accounting_appendix_no are
			// null-checked. A NULL in any other column makes its typed Get call throw, which stops
			// the sync before the upsert runs.
			dt.Rows.Add(
				r.GetInt32(0),
				DbVal(r.IsDBNull(1) ? (string?)null : r.GetString(1)),
				r.GetInt32(2),
				r.GetInt32(3),
				r.GetString(4),
				r.IsDBNull(5) ? DBNull.Value : r.GetDateTime(5),
				DbVal(r.IsDBNull(6) ? (string?)null : r.GetString(6)),
				r.GetDecimal(7),
				r.GetDecimal(8),
				r.GetDecimal(9),
				r.IsDBNull(10) ? DBNull.Value : r.GetInt32(10),
				r.GetDateTimeOffset(11),
				r.GetDateTimeOffset(12)
			);
		}

		return dt;
	}
}
