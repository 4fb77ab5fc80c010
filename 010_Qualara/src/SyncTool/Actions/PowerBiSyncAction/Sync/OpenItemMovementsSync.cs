/*
 * Rebuilds fact_open_item_movements in full from a single Sapera query. For each debtor (kind 2)
 * or creditor (kind 3) entry with an actor, it emits one movement of kind 1 for the entry itself
 * and kind-2 movements that sum the settlements landing on it, grouped by movement date. The
 * reader is streamed straight into BulkReplaceFromReader over an Azure SQL connection, and the
 * result of that call is the value returned.
 */
using Microsoft.Data.SqlClient;
using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

// Full refresh of fact_open_item_movements: every debtor and creditor entry,
// plus a movement per settlement landing on it.
internal class OpenItemMovementsSync : BasePowerBiSync
{
	public override string EntityName => "fact_open_item_movements";

	public OpenItemMovementsSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

	public override int Sync()
	{
		// These 11 columns line up one to one with the 11 values in each branch of the final UNION
		// ALL; kind-2 rows put NULL in entry_amount.
		var dt = new DataTable();
		dt.Columns.Add("entry_id", typeof(int));
		dt.Columns.Add("movement_kind", typeof(byte));
		dt.Columns.Add("actor_id", typeof(int));
		dt.Columns.Add("ou_id", typeof(int));
		dt.Columns.Add("account_number", typeof(int));
		dt.Columns.Add("entry_kind", typeof(byte));
		dt.Columns.Add("entry_date", typeof(DateTime));
		dt.Columns.Add("due_date", typeof(DateTime));
		dt.Columns.Add("movement_date", typeof(DateTime));
		dt.Columns.Add("amount", typeof(decimal));
		dt.Columns.Add("entry_amount", typeof(decimal));

		// Kind 2 = Debtor, 3 = Creditor; entries without an actor are left out.
		var sql = $@"
			WITH e AS (
				SELECT
					e.Id AS entry_id,
					e.ActorId AS actor_id,
					e.OrganizationalUnitId AS ou_id,
					acc.Number AS account_number,
					CAST(et.Kind AS TINYINT) AS entry_kind,
					CAST(e.FinancialDate AS DATE) AS entry_date,
					CAST(
						(CASE WHEN et.Kind = 2 THEN ISNULL(e.DueDate, CASE WHEN e.Amount < 0 THEN e.FinancialDate END)
						ELSE e.DueDate END) AT TIME ZONE 'UTC'
					AS DATE) AS due_date,
					e.Amount AS amount
				FROM {T("Accounting", "FinancialEntries")} e
				INNER JOIN {T("Accounting", "EntryTypes")} et ON e.EntryType_Id = et.Id AND et.Kind IN (2, 3)
				INNER JOIN {T("Accounting", "Accounts")} acc ON e.FinancialAccount_Id = acc.Id
				WHERE e.ActorId IS NOT NULL
					{OuFilter("e.OrganizationalUnitId")}
			),
			-- Every entry a settlement touches (it touches both of its entries).
			rel AS (
				SELECT Id AS rel_id, Entry1Id AS entry_id, SettledAmount FROM {T("Accounting", "EntrySettlementRelations")}
				UNION ALL
				SELECT Id, Entry2Id, SettledAmount FROM {T("Accounting", "EntrySettlementRelations")}
			),
			pair AS (
				SELECT r.Id AS rel_id, e1.Amount AS amount1, e2.Amount AS amount2,
					CAST(e1.FinancialDate AS DATE) AS date1, CAST(e2.FinancialDate AS DATE) AS date2
				FROM {T("Accounting", "EntrySettlementRelations")} r
				INNER JOIN {T("Accounting", "FinancialEntries")} e1 ON e1.Id = r.Entry1Id
				INNER JOIN {T("Accounting", "FinancialEntries")} e2 ON e2.Id = r.Entry2Id
			),
			-- Both sides of each settlement, each with its own date and the later of the two.
			side AS (
				SELECT rel_id, amount1 AS amount, date1 AS side_date, CASE WHEN date1 > date2 THEN date1 ELSE date2 END AS pair_date FROM pair
				UNION ALL
				SELECT rel_id, amount2, date2, CASE WHEN date1 > date2 THEN date1 ELSE date2 END FROM pair
			)
			SELECT e.entry_id, CAST(1 AS TINYINT), e.actor_id, e.ou_id, e.account_number, e.entry_kind, e.entry_date, e.due_date,
				e.entry_date, e.amount, e.amount
			FROM e
			UNION ALL
			SELECT e.entry_id, CAST(2 AS TINYINT), e.actor_id, e.ou_id, e.account_number, e.entry_kind, e.entry_date, e.due_date,
				CASE e.entry_kind WHEN 2 THEN side.side_date ELSE side.pair_date END,
				(CASE e.entry_kind WHEN 2 THEN 1 ELSE -1 END) * SIGN(e.amount) * SUM(rel.SettledAmount),
				NULL
			FROM e
			INNER JOIN rel ON rel.entry_id = e.entry_id
			INNER JOIN side ON side.rel_id = rel.rel_id
				AND ((e.entry_kind = 2 AND side.amount < 0) OR (e.entry_kind = 3 AND side.amount > 0))
			GROUP BY e.entry_id, e.actor_id, e.ou_id, e.account_number, e.entry_kind, e.entry_date, e.due_date, e.amount,
				CASE e.entry_kind WHEN 2 THEN side.side_date ELSE side.pair_date END";

		// In the query, a debtor entry with no DueDate and a negative amount takes its
		// FinancialDate as due date. A settlement row is dated at the counter side's own date for
		// debtors and at the later date of the pair for creditors. Its amount is sign × SIGN(entry
		// amount) × summed SettledAmount, where sign is +1 for debtors and -1 for creditors: a
		// debtor entry of 100 settled by 40 gives 1 × 1 × 40 = 40, and a creditor entry of -200
		// settled by 50 gives -1 × -1 × 50 = 50.
		Log("Querying debtor/creditor entries and settlements from Sapera...");

		using var sapera = OpenSapera();
		using var cmd = new SqlCommand(sql, sapera);
		cmd.CommandTimeout = 600;
		using var reader = cmd.ExecuteReader();
		// The Azure SQL connection is opened while the Sapera reader is still open, because rows
		// stream from one to the other during the replace.
		using var azure = OpenAzureSql();
		int total = BulkReplaceFromReader(azure, reader, dt, "fact_open_item_movements");
		Log($"{total} debtor/creditor movements.");
		return total;
	}
}
