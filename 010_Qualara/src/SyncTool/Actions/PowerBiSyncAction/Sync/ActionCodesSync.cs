/*
 * Loads every action code from Sapera into a staging table and, when any rows exist, replaces
 * dim_action_codes with them. The Sapera read finishes and its connection closes before the target
 * connection opens.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>
/// dim_action_codes — the pricing configurations from Sapera's
/// Financial.ActionCodes.
/// </summary>
internal class ActionCodesSync : BasePowerBiSync
{
	public override string EntityName => "dim_action_codes";

	public ActionCodesSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

	public override int Sync()
	{
		// Full replace every run.
		Log("Querying action codes (full replace)...");
		var staging = BuildStaging();

		// An empty source returns 0 before the target is opened, so the existing dim_action_codes
		// rows are left as they were rather than cleared.
		if (staging.Rows.Count == 0)
		{
			Log("No action codes found.");
			return 0;
		}

		Log($"Fetched {staging.Rows.Count} action codes — replacing...");
		using var azure = OpenAzureSql();
		return BulkReplace(azure, staging, "dim_action_codes");
	}

	private System.Data.DataTable BuildStaging()
	{
		var staging = new System.Data.DataTable();
		staging.Columns.Add("id", typeof(int));
		staging.Columns.Add("system_name", typeof(string));
		staging.Columns.Add("display_name", typeof(string));
		staging.Columns.Add("account_number", typeof(int));
		staging.Columns.Add("is_cost_only", typeof(bool));
		staging.Columns.Add("use_cost_price", typeof(bool));
		staging.Columns.Add("exempt_vat", typeof(bool));

		var sql = $@"
			SELECT
				ac.Id,
				ac.SystemName,
				ac.DisplayName,
				ac.AccountNumber,
				ac.IsCostOnly,
				ac.UseCostPrice,
				ac.ExemptVat
			FROM {T("Financial", "ActionCodes")} ac";

		using var sapera = OpenSapera();
		using var cmd = new SqlCommand(sql, sapera) { CommandTimeout = 120 };
		using var reader = cmd.ExecuteReader();
		while (reader.Read())
		{
			// SystemName, DisplayName and AccountNumber are null-checked and may be missing. The
			// three flag columns are read with GetBoolean, so they must be non-null in the source.
			staging.Rows.Add(
				reader.GetInt32(0),
				DbVal(reader.IsDBNull(1) ? null : reader.GetString(1)),
				DbVal(reader.IsDBNull(2) ? null : reader.GetString(2)),
				reader.IsDBNull(3) ? DBNull.Value : (object)reader.GetInt32(3),
				reader.GetBoolean(4),
				reader.GetBoolean(5),
				reader.GetBoolean(6)
			);
		}

		return staging;
	}
}
