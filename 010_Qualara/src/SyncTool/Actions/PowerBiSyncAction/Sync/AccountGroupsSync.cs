/*
 * Copies Sapera's account groups and their group-to-account links into the target database by
 * replacing both target tables wholesale. Sync reuses one target connection for two steps, groups
 * first and then the bridge, and each step reads over its own short-lived Sapera connection. The
 * group query's name column is chosen at run time by probing the source schema, so the same code
 * serves both Sapera layouts.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>
/// Account groups from Sapera's Accounting.AccountGroups, plus the
/// group-to-account bridge. Both are fully replaced on every run.
/// </summary>
internal class AccountGroupsSync : BasePowerBiSync
{
	public override string EntityName => "dim_account_groups";

	public AccountGroupsSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

	/// <summary>
	/// Returns only the group count; the bridge link count is logged but not added to the result.
	/// </summary>
	public override int Sync()
	{
		using var azure = OpenAzureSql();
		var groups = SyncGroups(azure);
		Log($"{groups} account groups — rebuilding account bridge...");
		var links = SyncBridge(azure);
		Log($"{links} account-group links.");
		return groups;
	}

	private int SyncGroups(SqlConnection azure)
	{
		var staging = new DataTable();
		staging.Columns.Add("group_id", typeof(int));
		staging.Columns.Add("system_name", typeof(string));
		staging.Columns.Add("display_name", typeof(string));
		staging.Columns.Add("is_system", typeof(bool));
		staging.Columns.Add("metadata_record_id", typeof(int));
		staging.Columns.Add("metadata_record_name", typeof(string));
		staging.Columns.Add("modified_at", typeof(DateTimeOffset));

		Log("Querying account groups from Sapera...");
		using (var sapera = OpenSapera())
		{
			// Sapera shape varies by version: older databases carry DisplayName
			// directly, newer ones keep translated rows in AccountGroupResources
			// instead (CultureName da preferred, then en, else SystemName).
			var displayNameExpr = DisplayNameExpression(sapera);
			// The seven selected columns line up one for one with the seven staging columns, so
			// adding or reordering a column on either side must be mirrored on the other. The LEFT
			// JOIN keeps groups that have no metadata record, leaving their metadata name null.
			var sql = $@"
				SELECT
					ag.Id,
					ag.SystemName,
					{displayNameExpr},
					ag.IsSystem,
					ag.MetadataRecordId,
					amr.DisplayName,
					ag.UpdatedInfo_ModifiedAt
				FROM {T("Accounting", "AccountGroups")} ag
				LEFT JOIN {T("Accounting", "AccountingMetadataRecords")} amr ON amr.Id = ag.MetadataRecordId";

			using var cmd = new SqlCommand(sql, sapera) { CommandTimeout = 300 };
			using var reader = cmd.ExecuteReader();
			LoadByOrdinal(staging, reader);
		}

		// The Sapera connection is already disposed here, so the source read is complete before
		// the target is written.
		return BulkReplace(azure, staging, "dim_account_groups");
	}

	private string DisplayNameExpression(SqlConnection sapera)
	{
		var accountGroupsTable = T("Accounting", "AccountGroups");
		// Database prefix of the bracketed name T() returns, for the sys.columns probe.
		var dbPrefix = accountGroupsTable.Substring(0, accountGroupsTable.IndexOf("].", System.StringComparison.Ordinal) + 1);
		using var probe = new SqlCommand(
			$"SELECT COUNT(*) FROM {dbPrefix}.sys.columns WHERE object_id = OBJECT_ID(@table) AND name = 'DisplayName'",
			sapera) { CommandTimeout = 60 };
		probe.Parameters.AddWithValue("@table", accountGroupsTable);
		// A column name is unique within one table, so the count is 0 or 1, and any positive count
		// means the DisplayName column exists.
		var hasDisplayName = System.Convert.ToInt32(probe.ExecuteScalar()) > 0;

		if (hasDisplayName)
			return "ag.DisplayName";

		Log("  account group names come from AccountGroupResources (translatable names, newer Sapera).");
		// Resource rows with an empty DisplayName are skipped, and ties within one culture go to
		// the lowest r.Id. For example, rows ('fr', 'X') and ('en', '') resolve to 'X', because
		// the empty English row is filtered out.
		return $@"COALESCE(
					(SELECT TOP 1 r.DisplayName
					FROM {T("Accounting", "AccountGroupResources")} r
					WHERE r.OwnerId = ag.Id AND r.DisplayName <> ''
					ORDER BY CASE r.CultureName WHEN 'da' THEN 0 WHEN 'en' THEN 1 ELSE 2 END, r.Id),
					ag.SystemName)";
	}

	private int SyncBridge(SqlConnection azure)
	{
		var staging = new DataTable();
		staging.Columns.Add("group_id", typeof(int));
		staging.Columns.Add("account_id", typeof(int));

		var sql = $@"
			SELECT aga.AccountGroup_Id, aga.Account_Id
			FROM {T("Accounting", "AccountGroupAccounts")} aga";
		// Full replace.
		using var sapera = OpenSapera();
		// The reader streams straight into the target while this Sapera connection stays open
		// until the method returns, so the 600-second timeout has to cover the whole streamed
		// copy.
		using var cmd = new SqlCommand(sql, sapera) { CommandTimeout = 600 };
		using var reader = cmd.ExecuteReader();
		return BulkReplaceFromReader(azure, reader, staging, "bridge_account_group_accounts", null);
	}
}
