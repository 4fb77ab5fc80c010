using System;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// fact_financial_entries: the booked ledger entries (Accounting.FinancialEntries with their entry type's kind and
	/// the accounting meta's name, the columns OpenItemsSync reads). Booked entries are not changed afterwards, so the
	/// read is incremental on CreatedAt (moved back by the reconciliation window) and upserted on id, which makes a
	/// repeated window harmless. ProductInstanceId/RelatedProductInstanceId are named after the FinancialEntry entity of
	/// the Accounting client and not confirmed against a database.
	/// </summary>
	internal class FinancialEntriesSync : SourceQuerySync
	{
		public override string EntityName => "fact_financial_entries";

		public FinancialEntriesSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

		private static DataTable Schema() => Staging(
			("id", typeof(int)), ("financial_date", typeof(DateTime)), ("booked_at", typeof(DateTime)), ("account_id", typeof(int)),
			("ou_id", typeof(int)), ("actor_id", typeof(int)), ("entry_kind", typeof(byte)), ("amount", typeof(decimal)),
			("due_date", typeof(DateTime)), ("appendix_no", typeof(int)), ("instance_id", typeof(int)), ("related_instance_id", typeof(int)),
			("created_at", typeof(DateTimeOffset)), ("description", typeof(string)), ("invoice_identifier", typeof(string)),
			("metadata_record_id", typeof(int)), ("metadata_record_name", typeof(string)));

		public override int Sync()
		{
			var from = WindowStart(StateManager.GetLastSyncAt(EntityName));
			Log($"Querying financial entries ({SinceText(from)})...");
			var cutoff = Ctx.CutoffDate.HasValue ? $"AND e.FinancialDate >= '{Ctx.CutoffDate.Value:yyyy-MM-dd}'" : "";
			var sql = $@"
				SELECT e.Id, {ServerDate("e.FinancialDate")}, {ServerDate("e.BookedAt")}, e.FinancialAccount_Id,
					e.OrganizationalUnitId, e.ActorId, CAST(et.Kind AS TINYINT), e.Amount,
					{ServerDate("e.DueDate")}, e.AppendixNo, e.ProductInstanceId, e.RelatedProductInstanceId,
					e.CreatedAt, LEFT(e.Description, 2500), LEFT(e.InvoiceIdentifier, 100),
					e.MetadataRecordId, amr.DisplayName
				FROM {T("Accounting", "FinancialEntries")} e
				INNER JOIN {T("Accounting", "EntryTypes")} et ON et.Id = e.EntryType_Id
				LEFT JOIN {T("Accounting", "AccountingMetadataRecords")} amr ON amr.Id = e.MetadataRecordId
				WHERE e.CreatedAt >= @from
				{cutoff}
				{OuFilter("e.OrganizationalUnitId")}";

			using SqlConnection remote = OpenSapera();
			using var cmd = new SqlCommand(sql, remote) { CommandTimeout = 1800 };
			cmd.Parameters.Add("@from", SqlDbType.DateTimeOffset).Value = from;
			using SqlDataReader reader = cmd.ExecuteReader();
			using var azure = OpenAzureSql();
			return BulkUpsertFromReader(azure, reader, Schema(), "fact_financial_entries", "id");
		}
	}
}
