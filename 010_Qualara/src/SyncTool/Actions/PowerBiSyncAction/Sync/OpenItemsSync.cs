/*
 * Builds the open debtor and creditor item fact by running one SQL query against Sapera, loading
 * the rows into an in-memory DataTable and replacing the fact_open_items table in Azure SQL with
 * them. The query works in three stages: the items CTE works out each kind-2/3 entry's remaining
 * amount and effective due date, the grouped CTE adds per actor/account/kind totals, and the final
 * SELECT links each kept item to at most one invoice or purchase invoice. The Sapera connection is
 * closed before the Azure SQL connection is opened, so the two are never open together.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

// Open debtor (kind 2) / creditor (kind 3) items, computed as
// Accounting.sp_reports_Debtor_Balance / sp_reports_Creditor_Balance compute the open balances:
//   Remaining = Amount + sign * SUM(settled) over non-future settlement relations
// The settled portion counted on each item uses both-INNER-joins on the relation pair.
// Kind-1 entries are not included. The whole set is shipped each sync and replaced
// (BulkReplace), so no deletion-detection is needed.
internal class OpenItemsSync : BasePowerBiSync
{
	/// <summary>
	/// Same string as the target table name passed to BulkReplace at the end of Sync.
	/// </summary>
	public override string EntityName => "fact_open_items";

	public OpenItemsSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

	/// <summary>
	/// The settled subquery joins each relation to both of its entries and keeps a side only when
	/// its amount has the sign that counts for the item's kind: negative for debtors, positive for
	/// creditors. Relations where either entry is dated after today are left out. Items dated after
	/// today, or without an actor, are left out too. In the invoice APPLYs, COUNT(*) = 1 makes
	/// MIN(Id) simply the single match, and zero or several matches give NULL. The number-based
	/// lookup runs only when the voucher lookup found nothing.
	/// </summary>
	public override int Sync()
	{
		// The columns are declared in the same order as the final SELECT list, and LoadByOrdinal
		// fills them from the reader, so add or move a column in both places together. DataColumn
		// allows null by default, which due_date, due_days, the metadata fields and the invoice
		// ids need.
		var table = new DataTable();
		table.Columns.Add("entry_id", typeof(int));
		table.Columns.Add("actor_id", typeof(int));
		table.Columns.Add("ou_id", typeof(int));
		table.Columns.Add("account_number", typeof(int));
		table.Columns.Add("entry_kind", typeof(int));
		table.Columns.Add("financial_date", typeof(DateTime));
		table.Columns.Add("due_date", typeof(DateTime));
		table.Columns.Add("amount", typeof(decimal));
		table.Columns.Add("remaining_amount", typeof(decimal));
		table.Columns.Add("due_days", typeof(int));
		table.Columns.Add("appendix_no", typeof(int));
		table.Columns.Add("booked_at", typeof(DateTime));
		table.Columns.Add("description", typeof(string));
		table.Columns.Add("invoice_identifier", typeof(string));
		table.Columns.Add("account_name", typeof(string));
		table.Columns.Add("metadata_record_id", typeof(int));
		table.Columns.Add("metadata_record_name", typeof(string));
		// The invoice behind the item, for the Åbn link on the Debitor-/Kreditor-bilag pages. A posting has
		// no reference to its invoice, so it is matched: first on the voucher the invoice was booked on
		// (AccountingAppendixNumber) + the customer/supplier, then (payments only): on the invoice number +
		// the customer/supplier. Only a single hit counts: invoice numbers can repeat across number series,
		// and a wrong link is worse than none.
		table.Columns.Add("invoice_id", typeof(int));
		// At most one of the two invoice columns is filled for a row. Every invoice APPLY tests
		// entry_kind, so debtor items can get invoice_id and creditor items purchase_invoice_id,
		// while the other stays NULL.
		table.Columns.Add("purchase_invoice_id", typeof(int));

		// In remaining_amount the settled sum is multiplied by +1 for kind 2 or -1 for kind 3, and
		// then by SIGN(Amount). For example, a creditor entry of -1000 with 400 settled gives
		// -1000 + (-1)(-1)(400) = -600. An entry with no qualifying relation keeps its Amount
		// through ISNULL. A debtor entry with no DueDate and a non-negative amount, or a creditor
		// entry with no DueDate, gets NULL for due_date and due_days. The final WHERE keeps an
		// item only when its own remaining amount is non-zero and its group is not flat.
		var sql = $@"
			WITH items AS (
				SELECT
					e.Id AS entry_id,
					e.ActorId AS actor_id,
					e.OrganizationalUnitId AS ou_id,
					acc.Number AS account_number,
					et.Kind AS entry_kind,
					CAST(e.FinancialDate AS DATE) AS financial_date,
					-- Effective due date = exactly the date sp_reports_*_Balance ages against: debtor credit
					-- entries (Amount<0) without a due date fall back to FinancialDate; creditor uses DueDate.
					-- Stored (not the day-count) so the BI ages live vs UTCTODAY() — never goes stale between
					-- syncs, so the aging matches the RDL on any day, not just the sync day.
					-- NB: normalised to UTC (AT TIME ZONE 'UTC') because the SP ages with DATEDIFF over
					-- datetimeoffset, which SQL Server evaluates in UTC. A due date of 'Aug 15 00:00 +02:00'
					-- becomes UTC 'Aug 14 22:00' → the SP ages it from Aug 14 (one calendar day early). This is
					-- arguably a bug in the SP, but the RDL is the number customers/support reconcile against,
					-- so we reproduce it to match to the øre (BI ages with UTCTODAY() to stay consistent).
					CAST(
						(CASE WHEN et.Kind = 2 THEN ISNULL(e.DueDate, CASE WHEN e.Amount < 0 THEN e.FinancialDate END)
						ELSE e.DueDate END) AT TIME ZONE 'UTC'
					AS DATE) AS due_date,
					e.Amount AS amount,
					e.Amount
						+ (CASE et.Kind WHEN 2 THEN 1 WHEN 3 THEN -1 ELSE 0 END)
						* SIGN(e.Amount)
						* ISNULL(s.settled, 0) AS remaining_amount,
					-- Sync-time DueDays snapshot (informational only — aging is computed live in DAX from
					-- due_date so it can't go stale). Matches the SP's DATEDIFF on the effective due date.
					CASE WHEN et.Kind = 2
						THEN DATEDIFF(DAY, ISNULL(e.DueDate, CASE WHEN e.Amount < 0 THEN e.FinancialDate END), SYSDATETIMEOFFSET())
						ELSE DATEDIFF(DAY, e.DueDate, SYSDATETIMEOFFSET())
					END AS due_days,
					e.AppendixNo AS appendix_no,
					-- Bogfoeringsdatoen: hvornaar posteringen faktisk blev bogfoert. Noget ANDET end
					-- financial_date (regnskabsdatoen posteringen tilhoerer) — bilagslisten viser begge.
					CAST(e.BookedAt AS DATE) AS booked_at,
					e.Description AS description,
					e.InvoiceIdentifier AS invoice_identifier,
					acc.DisplayName AS account_name,
					e.MetadataRecordId AS metadata_record_id,
					amr.DisplayName AS metadata_record_name
				FROM {T("Accounting", "FinancialEntries")} e
				INNER JOIN {T("Accounting", "EntryTypes")} et ON e.EntryType_Id = et.Id AND et.Kind IN (2, 3)
				INNER JOIN {T("Accounting", "Accounts")} acc ON e.FinancialAccount_Id = acc.Id
				LEFT OUTER JOIN {T("Accounting", "AccountingMetadataRecords")} amr ON amr.Id = e.MetadataRecordId
				OUTER APPLY (
					SELECT SUM(esr.SettledAmount) AS settled
					FROM {T("Accounting", "EntrySettlementRelations")} esr
					INNER JOIN {T("Accounting", "FinancialEntries")} settledEntry
						ON settledEntry.Id = esr.Entry1Id OR settledEntry.Id = esr.Entry2Id
					INNER JOIN {T("Accounting", "FinancialEntries")} entry1 ON entry1.Id = esr.Entry1Id
					INNER JOIN {T("Accounting", "FinancialEntries")} entry2 ON entry2.Id = esr.Entry2Id
					WHERE (esr.Entry1Id = e.Id OR esr.Entry2Id = e.Id)
						AND ((et.Kind = 2 AND settledEntry.Amount < 0) OR (et.Kind = 3 AND settledEntry.Amount > 0))
						AND entry1.FinancialDate <= CAST(SYSDATETIMEOFFSET() AS DATE)
						AND entry2.FinancialDate <= CAST(SYSDATETIMEOFFSET() AS DATE)
				) s
				WHERE e.ActorId IS NOT NULL
					AND e.FinancialDate <= CAST(SYSDATETIMEOFFSET() AS DATE)
					{OuFilter("e.OrganizationalUnitId")}
			),
			grouped AS (
				SELECT *,
					-- Drop fully-flat actor groups whose open entries offset to zero (e.g. an open invoice +
					-- an unallocated payment on account) — matches the SP's HAVING sum(Remaining)<>0 OR
					-- sum(Amount)<>0. Without it the net balance is right but the aging split is off vs the RDL
					-- (offsetting entries land in different buckets). Verified to the øre vs Debitorsaldo.
					-- Both reports net across OUs: sp_reports_Debtor_Balance groups by (ActorId, AccountNumber),
					-- and sp_reports_Creditor_Balance's @grouponou defaults to 0 (OU column NULL) so it groups by
					-- (AccountNumber, Actor) too. So no OU in the partition for either kind.
					SUM(remaining_amount) OVER (PARTITION BY actor_id, account_number, entry_kind) AS grp_remaining,
					SUM(amount) OVER (PARTITION BY actor_id, account_number, entry_kind) AS grp_amount
				FROM items
			)
			SELECT g.entry_id, g.actor_id, g.ou_id, g.account_number, g.entry_kind, g.financial_date, g.due_date,
				g.amount, g.remaining_amount, g.due_days, g.appendix_no, g.booked_at, g.description,
				g.invoice_identifier, g.account_name, g.metadata_record_id, g.metadata_record_name,
				COALESCE(inv_by_appendix.id, inv_by_number.id) AS invoice_id,
				COALESCE(pinv_by_appendix.id, pinv_by_number.id) AS purchase_invoice_id
			FROM grouped g
			-- The invoice behind the item, for the Åbn link on the Debitor-/Kreditor-bilag pages. A posting has no
			-- reference to its invoice, so it is matched: first on the voucher the invoice was booked on
			-- (AccountingAppendixNumber) + the customer/supplier, then - for payments, which carry the invoice
			-- number on a voucher of their own - on the invoice number + the customer/supplier. Only a single hit
			-- counts: invoice numbers can repeat across number series, and a wrong link is worse than none.
			-- Measured at contoso: never more than one hit, and the invoice number agrees on every
			-- voucher match (25,040 debtor, 9,387 of 9,388 creditor).
			OUTER APPLY (
				SELECT CASE WHEN COUNT(*) = 1 THEN MIN(i.Id) END AS id
				FROM {T("Financial", "Invoices")} i
				WHERE g.entry_kind = 2 AND i.AccountingAppendixNumber = g.appendix_no
					AND (i.Customer_ActorId = g.actor_id OR i.OtherPayer_ActorId = g.actor_id)
			) inv_by_appendix
			OUTER APPLY (
				SELECT CASE WHEN COUNT(*) = 1 THEN MIN(i.Id) END AS id
				FROM {T("Financial", "Invoices")} i
				WHERE g.entry_kind = 2 AND inv_by_appendix.id IS NULL AND g.invoice_identifier <> ''
					AND i.Identifier = g.invoice_identifier
					AND (i.Customer_ActorId = g.actor_id OR i.OtherPayer_ActorId = g.actor_id)
			) inv_by_number
			OUTER APPLY (
				SELECT CASE WHEN COUNT(*) = 1 THEN MIN(p.Id) END AS id
				FROM {T("Financial", "PurchaseInvoices")} p
				WHERE g.entry_kind = 3 AND p.AccountingAppendixNumber = g.appendix_no
					AND (p.Supplier_ActorId = g.actor_id OR p.OtherPayer_ActorId = g.actor_id)
			) pinv_by_appendix
			OUTER APPLY (
				SELECT CASE WHEN COUNT(*) = 1 THEN MIN(p.Id) END AS id
				FROM {T("Financial", "PurchaseInvoices")} p
				WHERE g.entry_kind = 3 AND pinv_by_appendix.id IS NULL AND g.invoice_identifier <> ''
					AND p.Identifier = g.invoice_identifier
					AND (p.Supplier_ActorId = g.actor_id OR p.OtherPayer_ActorId = g.actor_id)
			) pinv_by_number
			WHERE g.remaining_amount <> 0 AND (g.grp_remaining <> 0 OR g.grp_amount <> 0)";

		// The 600-second CommandTimeout allows for the correlated OUTER APPLYs, which run once per
		// entry for the settled sum and once per grouped row for each of the four invoice lookups.
		Log("Querying open debtor/creditor items from Sapera...");
		// The nested usings dispose the reader, the command and the Sapera connection as soon as
		// the table is loaded, before Azure SQL is opened.
		using (var saperaConn = OpenSapera())
		using (var cmd = new SqlCommand(sql, saperaConn) { CommandTimeout = 600 })
		using (var reader = cmd.ExecuteReader())
			LoadByOrdinal(table, reader);

		// The logged count is the number of rows handed to the replace, after both the per-item
		// filter and the group filter in the query.
		Log($"{table.Rows.Count} open items — replacing...");
		using var azureSql = OpenAzureSql();
		return BulkReplace(azureSql, table, "fact_open_items");
	}

}
