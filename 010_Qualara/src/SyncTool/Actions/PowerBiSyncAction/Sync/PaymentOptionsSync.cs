/*
 * Copies the payment option list from Sapera's Accounting.IncomingPaymentOptions into
 * dim_payment_options in Azure SQL. Sync calls BuildStaging to read every row into a DataTable,
 * then replaces the target table with it, skipping the write when nothing was read.
 */
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

internal class PaymentOptionsSync : BasePowerBiSync
{
	public override string EntityName => "dim_payment_options";

	public PaymentOptionsSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

	public override int Sync()
	{
		Log("Querying payment options (full replace)...");

		var table = BuildStaging();
		// With no rows the method returns 0 before Azure SQL is opened, so BulkReplace is not
		// called and the existing target table stays as it is.
		if (table.Rows.Count == 0)
		{
			Log("No payment options found.");
			return 0;
		}

		Log($"Fetched {table.Rows.Count} payment options — replacing...");
		using var azureSql = OpenAzureSql();
		return BulkReplace(azureSql, table, "dim_payment_options");
	}

	private DataTable BuildStaging()
	{
		var table = new DataTable();
		table.Columns.Add("id", typeof(int));
		table.Columns.Add("system_name", typeof(string));
		table.Columns.Add("display_name", typeof(string));
		table.Columns.Add("type", typeof(string));
		table.Columns.Add("is_enabled", typeof(bool));

		// The numeric Type is turned into a name inside SQL. Any code outside 1 to 11, NULL
		// included, falls to 'Unknown', so reader.GetString(3) never meets a NULL.
		var sql = $@"
			SELECT
				po.Id,
				po.SystemName,
				po.DisplayName,
				CASE po.Type
					WHEN 1 THEN 'MobilePay'
					WHEN 2 THEN 'Cash'
					WHEN 3 THEN 'CreditCard'
					WHEN 4 THEN 'Voucher'
					WHEN 5 THEN 'GiftCard'
					WHEN 6 THEN 'DebtorAccount'
					WHEN 7 THEN 'NotIntegrated'
					WHEN 8 THEN 'RefundCoupon'
					WHEN 9 THEN 'ForeignCurrency'
					WHEN 10 THEN 'LoyaltyPoints'
					WHEN 11 THEN 'VippsEPayment'
					ELSE 'Unknown'
				END,
				po.IsEnabled
			FROM {T("Accounting", "IncomingPaymentOptions")} po";

		// These using declarations dispose the reader, the command and the connection when
		// BuildStaging returns, so Sapera is closed before Sync opens Azure SQL.
		using var saperaConn = OpenSapera();
		using var cmd = new SqlCommand(sql, saperaConn) { CommandTimeout = 120 };
		using var reader = cmd.ExecuteReader();
		while (reader.Read())
			table.Rows.Add(
				reader.GetInt32(0),
				DbVal(reader.IsDBNull(1) ? null : reader.GetString(1)),
				DbVal(reader.IsDBNull(2) ? null : reader.GetString(2)),
				reader.GetString(3),
				reader.GetBoolean(4));

		return table;
	}
}
