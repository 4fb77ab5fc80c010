/*
 * Rebuilds the stock-to-accounting voucher reconciliation groups in the destination database. Sync
 * first bulk-loads the voucher-pair bridge and the manual stock-account vouchers from the source
 * database. BuildGroups then runs a fixed sequence of SQL batches on one destination connection:
 * it builds a node per voucher key, merges linked nodes into connected groups by label
 * propagation, aggregates amounts and a status per group into dim_appendix_group, attaches reason
 * texts for known causes of difference, and finally writes trace hints. The batches pass session
 * temp tables (#node, #acct_key) from one to the next, so their order cannot change. The date
 * limits in the SQL come from ReconWindowFrom and the context's cutoff date.
 */
namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>
/// Maps the bilag (appendix) onto reconciliation groups (dim_appendix_group).
/// </summary>
/// <remarks>
/// Misavia relates the two sides many-to-many: a sales or purchase invoice can have several financial
/// bilags across its lines, and several invoices can share one bilag. Reconciliation therefore cannot
/// pair a stock bilag with exactly one financial bilag.
///
/// This section rebuilds the full pairing on every run (REPLACE, never MERGE) and builds the bridge
/// from Misavia directly rather than from the fact tables.
///
/// The key is scoped by metadata record.
/// </remarks>
internal class AppendixGroupSync : BasePowerBiSync
{
	/// <summary>
	/// Names the main output table; the bridge, manual and membership tables this class also writes
	/// are named directly in its SQL.
	/// </summary>
	public override string EntityName => "dim_appendix_group";

	public AppendixGroupSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager)
	{
	}

	/// <summary>
	/// Returns the number of groups, not the number of pairs. The order of the three steps matters,
	/// because BuildGroups reads both bridge_appendix_link and dim_manual_stock_appendix, so both
	/// have to be reloaded before it runs.
	/// </summary>
	public override int Sync()
	{
		var bridgePairs = SyncBridge();
		// Must run before BuildGroups. OrphanAccountingClause lets any key listed in
		// dim_manual_stock_appendix through whatever its date, and a later batch attaches the
		// manual-posting reason from this same table.
		var manual = SyncManualStockAppendixes();
		Log($"{bridgePairs} bilags-par i broen, {manual} manuelle finansbilag på lagerkonti — beregner afstemningsgrupper...");
		// The returned value is the row count of dim_appendix_group read back after all batches,
		// so it includes singleton groups for unpaired vouchers.
		var groups = BuildGroups();
		Log($"{groups} afstemningsgrupper.");
		return groups;
	}

	/// <summary>
	/// Streams every stock-voucher/accounting-voucher pair into bridge_appendix_link. The same
	/// stock key can appear with several accounting keys and the same accounting key with several
	/// stock keys, and BuildGroups later merges these into groups.
	/// </summary>
	private int SyncBridge()
	{
		// The DataTable gets no rows here; it only defines the two string key columns that
		// BulkReplaceFromReader fills from the reader.
		var data = new System.Data.DataTable();
		data.Columns.Add("key_stock_appendix", typeof(string));
		data.Columns.Add("key_accounting_appendix", typeof(string));

		// Built from Misavia's own source links.
		var sql = $@"
			WITH scoped AS (
				SELECT sa.Id, sa.AppendixNo, COALESCE(sa.MetadataRecordId, 0) AS StockMetaId,
					src.SourceType, src.SourceId
				FROM {T("Inventory", "StockAppendixes")} sa
				LEFT JOIN {T("Inventory", "StockAppendixSources")} src ON src.Id = sa.Id
				WHERE EXISTS (
					SELECT 1 FROM {T("Inventory", "StockEntries")} se
					WHERE se.Appendix_Id = sa.Id
					  AND se.OrganizationalUnitId IN ({Ous})
					  {CutoffClause("se.CreatedAt")}
				)
			),
			pairs AS (
				SELECT s.AppendixNo, s.StockMetaId, i.AccountingAppendixNumber AS AccNo, i.OrganizationalUnitId AS OuId
				FROM scoped s
				JOIN {T("Financial", "Invoices")} i ON i.Id = s.SourceId
				WHERE s.SourceType = 'Invoice'
				UNION
				SELECT s.AppendixNo, s.StockMetaId, i.AccountingAppendixNumber, i.OrganizationalUnitId
				FROM scoped s
				JOIN {T("Financial", "InvoiceItems")} ii ON ii.SalesOrderItemReference_SalesOrderId = s.SourceId
				JOIN {T("Financial", "Invoices")} i ON i.Id = ii.InvoiceId
				WHERE s.SourceType = 'SalesOrder'
				UNION
				SELECT s.AppendixNo, s.StockMetaId, pi.AccountingAppendixNumber, pi.OrganizationalUnitId
				FROM scoped s
				JOIN {T("Financial", "PurchaseInvoices")} pi ON pi.Id = s.SourceId
				WHERE s.SourceType = 'PurchaseInvoice'
				UNION
				SELECT s.AppendixNo, s.StockMetaId, pi.AccountingAppendixNumber, pi.OrganizationalUnitId
				FROM scoped s
				JOIN {T("Financial", "PurchaseInvoiceItems")} pii ON pii.PurchaseDeliveryItemReference_PurchaseDeliveryId = s.SourceId
				JOIN {T("Financial", "PurchaseInvoices")} pi ON pi.Id = pii.PurchaseInvoiceId
				WHERE s.SourceType = 'PurchaseDelivery'
				UNION
				SELECT s.AppendixNo, s.StockMetaId, st.AccountingAppendixNumber, st.OrganizationalUnitId
				FROM scoped s
				JOIN {T("PoS", "SettlementSales")} ss ON ss.Sale_Id = s.SourceId
				JOIN {T("PoS", "Settlements")} st ON st.Id = ss.Settlement_Id
				WHERE s.SourceType = 'PosSale'
					UNION
					-- Stock-journal-generated financials (manual stock transactions, depreciation etc.): the financial posting
					-- points DIRECTLY at the StockEntry via ExternalReference (AccountingEntrySourceFactory sets
					-- ExternalReference.SourceId = StockEntry.Id, SourceType = 'StockEntry'). No sales/purchase source,
					-- so the other branches do not catch them — the accounting voucher showed as 'Ingen lager-bilag' and the stock voucher
					-- as 'Mangler finans-bilag'. Here the two sides are linked on the exact StockEntry reference.
					SELECT s.AppendixNo, s.StockMetaId, fe.AppendixNo AS AccNo, fe.OrganizationalUnitId AS OuId
					FROM scoped s
					JOIN {T("Inventory", "StockEntries")} se2 ON se2.Appendix_Id = s.Id
					JOIN {T("Accounting", "FinancialEntries")} fe ON fe.ExternalReference_SourceId = se2.Id
						AND fe.ExternalReference_SourceType = 'StockEntry'
			)
			SELECT DISTINCT
				CAST(p.StockMetaId AS NVARCHAR(20)) + '_' + CAST(p.AppendixNo AS NVARCHAR(20)),
				CAST(COALESCE(ouMeta.MetadataRecordId, 0) AS NVARCHAR(20)) + '_' + CAST(p.AccNo AS NVARCHAR(20))
			FROM pairs p
			OUTER APPLY (
				SELECT m.MetadataRecordId
				FROM {T("Accounting", "OrganizationalUnitMetadataRecordView")} m
				WHERE m.OrganizationalUnitId = p.OuId
			) ouMeta
			WHERE p.AccNo IS NOT NULL";

		// The query's scoped step keeps stock appendixes that have at least one entry in an
		// accessible OU and, when a window applies, one created on or after its start. The LEFT
		// JOIN keeps appendixes that have no source row; their SourceType is NULL, so only the
		// StockEntry branch can pair them. Each other branch follows one SourceType to the
		// invoice, purchase invoice or settlement that holds the accounting appendix number. UNION
		// removes pairs found by more than one branch, and the final DISTINCT removes repeats
		// created by the key formatting.
		Log("Henter bilags-par fra Misavia (mange-til-mange)...");
		// Keys have the form metadata id, underscore, appendix number. Stock metadata comes from
		// the appendix itself, accounting metadata from the view row for the document's OU, and a
		// missing value becomes 0. For example, stock metadata 3 with appendix 1204 gives
		// "3_1204", and an OU mapped to 7 with accounting number 5501 gives "7_5501". Pairs
		// without an accounting number are dropped, and if the view returns two rows for one OU,
		// each row yields its own key.
		using var misavia = OpenSapera();
		// 900 seconds for the source query. The reader stays open while the bulk write runs on the
		// second connection, so both connections are held until the copy finishes.
		using var cmd = new Microsoft.Data.SqlClient.SqlCommand(sql, misavia) { CommandTimeout = 900 };
		using var reader = cmd.ExecuteReader();
		using var dest = OpenAzureSql();
		// The returned count is what Sync logs as the number of voucher pairs in the bridge.
		return BulkReplaceFromReader(dest, reader, data, "bridge_appendix_link");
	}

	/// <summary>
	/// Accounting vouchers booked by a user in a draft directly on an account in the Inventory account group,
	/// aggregated per voucher key into <c>dim_manual_stock_appendix</c>.
	/// </summary>
	private int SyncManualStockAppendixes()
	{
		// Columns are listed in the same order as the SELECT returns them: key, earliest date,
		// summed amount, entry count.
		var data = new System.Data.DataTable();
		data.Columns.Add("key_accounting_appendix", typeof(string));
		data.Columns.Add("financial_date", typeof(System.DateTime));
		data.Columns.Add("manual_amount", typeof(decimal));
		data.Columns.Add("entries", typeof(int));

		// Keeps user drafts only (IsSystem = 0), skips closing entries, and keeps accounts that
		// belong to a group whose SystemName is 'Inventory'. It filters on the stock cutoff rather
		// than the reconciliation window, so these vouchers reach back to Ctx.CutoffDate. Example:
		// postings of 100, -40 and 15 under metadata 7 and appendix 5501 give key "7_5501",
		// manual_amount 75 and entries 3.
		var sql = $@"
			SELECT CAST(COALESCE(fe.MetadataRecordId, 0) AS NVARCHAR(20)) + '_' + CAST(fe.AppendixNo AS NVARCHAR(20)),
				MIN({ServerDate("fe.FinancialDate")}), SUM(fe.Amount), COUNT(*)
			FROM {T("Accounting", "FinancialEntries")} fe
			JOIN {T("Accounting", "DraftEntries")} de ON de.Id = fe.DraftEntry_Id
			JOIN {T("Accounting", "Accounts")} a ON a.Id = fe.FinancialAccount_Id
			WHERE de.IsSystem = 0
			  AND fe.ClosingEntryKind IS NULL
			  AND EXISTS (SELECT 1
			              FROM {T("Accounting", "AccountGroups")} ag
			              JOIN {T("Accounting", "AccountGroupAccounts")} aga ON aga.AccountGroup_Id = ag.Id
			              WHERE ag.SystemName = 'Inventory' AND aga.Account_Id = a.Id)
			  {StockCutoffClause("fe.FinancialDate")}
			  {OuFilter("fe.OrganizationalUnitId")}
			GROUP BY fe.MetadataRecordId, fe.AppendixNo";

		using var misavia = OpenSapera();
		using var cmd = new Microsoft.Data.SqlClient.SqlCommand(sql, misavia) { CommandTimeout = 900 };
		using var reader = cmd.ExecuteReader();
		using var dest = OpenAzureSql();
		// Loads dim_manual_stock_appendix; Sync only uses the returned count in its log line.
		return BulkReplaceFromReader(dest, reader, data, "dim_manual_stock_appendix");
	}

	/// <summary>
	/// Runs six SQL batches in sequence: nodes and label propagation, group aggregation and
	/// membership, exact-match reasons, manual-posting reasons, unbooked cost-price adjustments,
	/// and trace hints. It then counts the rows written to dim_appendix_group. Each batch reads
	/// what the earlier ones wrote, and later reason rules test the status strings and comments set
	/// before them.
	/// </summary>
	private int BuildGroups()
	{
		// All batches share this one connection on purpose. #node and #acct_key are session temp
		// tables that live from the batch creating them until they are dropped, so a batch that
		// opened its own connection would not see them.
		using var azure = OpenAzureSql();

		// Adds one node per distinct bridge key on each side, plus unpaired stock keys and
		// unpaired stock-account accounting keys; the primary key allows one node per (side, k).
		// Each node starts with its own key, prefixed by side, as its label. Every round gives
		// each paired node the smallest label found on any of its pairs, using labels from the
		// start of the round, so a label moves one link per round. Example: S "5_100" and S
		// "5_101" both paired with A "5_900". Round 1 gives both S nodes 'A5_900', round 2 changes
		// nothing, and the loop stops. Labels compare as strings, so any group with an accounting
		// member gets an 'A' key. The loop stops after 20 rounds even if labels are still
		// changing.
		RunAmountUpdate(azure, $@"
			DROP TABLE IF EXISTS #node;
			CREATE TABLE #node (side CHAR(1) NOT NULL, k NVARCHAR(41) NOT NULL, grp NVARCHAR(43) NOT NULL,
				PRIMARY KEY (side, k));

			INSERT INTO #node (side, k, grp)
			SELECT 'S', key_stock_appendix, 'S' + key_stock_appendix FROM (SELECT DISTINCT key_stock_appendix FROM bridge_appendix_link) s
			UNION ALL
			SELECT 'A', key_accounting_appendix, 'A' + key_accounting_appendix FROM (SELECT DISTINCT key_accounting_appendix FROM bridge_appendix_link) a
			UNION ALL
			-- Stock vouchers without any accounting voucher: they do not exist in the bridge, but must still be visible on
			-- the reconciliation page as 'Mangler finans-bilag'. They get their own group with no A member, so
			-- the group's booked amount becomes NULL — exactly as today.
			SELECT 'S', l.key_stock_appendix, 'S' + l.key_stock_appendix
			FROM dim_appendix_link l
			WHERE NOT EXISTS (SELECT 1 FROM bridge_appendix_link b WHERE b.key_stock_appendix = l.key_stock_appendix)
				  {ReconStockOrphanClause()}
			UNION ALL
			-- Accounting vouchers with postings on a stock account that NO stock voucher points at: the mirror image
			-- of 'Mangler finans-bilag'. Typically manual stock adjustments booked directly in finance — and
			-- exactly those that otherwise leave the gap unexplained, because neither side can show them.
			SELECT 'A', o.k, 'A' + o.k
			FROM (
				SELECT DISTINCT fe.key_accounting_appendix AS k
				FROM fact_financial_entries fe
				WHERE fe.key_accounting_appendix IS NOT NULL
				  AND fe.account_id IN (
					  SELECT bg.account_id FROM bridge_account_group_accounts bg
					  JOIN dim_account_groups g ON g.group_id = bg.group_id
					  WHERE g.system_name = 'Inventory')
				  AND NOT EXISTS (SELECT 1 FROM bridge_appendix_link b
								  WHERE b.key_accounting_appendix = fe.key_accounting_appendix)
				  -- Same window as the stock side. fact_financial_entries has the WHOLE history, while
				  -- fact_stock_entries only carries vouchers from SyncCutoffDate onward (before the cutoff the stock is
				  -- collapsed into primo rows without a voucher). Without this filter, every single
				  -- stock-account posting from before the cutoff becomes an 'Ingen lager-bilag' group — an artifact of
				  -- the cutoff, not a finding, and they flood the page with years that cannot be reconciled.
				  -- Manual stock-account vouchers are the exception: they never have a stock voucher, so they are a
				  -- finding whatever their date (back to the stock cutoff).
				  {OrphanAccountingClause()}
			) o;

			DECLARE @changed INT = 1, @rounds INT = 0;
			WHILE @changed > 0 AND @rounds < 20
			BEGIN
				-- Smallest label seen from each pair, pushed out to both ends.
				UPDATE n SET n.grp = m.min_grp
				FROM #node n
				JOIN (
					SELECT side, k, MIN(grp) AS min_grp
					FROM (
						SELECT 'S' AS side, b.key_stock_appendix AS k, CASE WHEN ns.grp < na.grp THEN ns.grp ELSE na.grp END AS grp
						FROM bridge_appendix_link b
						JOIN #node ns ON ns.side = 'S' AND ns.k = b.key_stock_appendix
						JOIN #node na ON na.side = 'A' AND na.k = b.key_accounting_appendix
						UNION ALL
						SELECT 'A', b.key_accounting_appendix, CASE WHEN ns.grp < na.grp THEN ns.grp ELSE na.grp END
						FROM bridge_appendix_link b
						JOIN #node ns ON ns.side = 'S' AND ns.k = b.key_stock_appendix
						JOIN #node na ON na.side = 'A' AND na.k = b.key_accounting_appendix
					) x
					GROUP BY side, k
				) m ON m.side = n.side AND m.k = n.k
				WHERE n.grp <> m.min_grp;

				SET @changed = @@ROWCOUNT;
				SET @rounds = @rounds + 1;
			END;", "label-propagering");

		// Aggregates the facts per key once, then sums per group. Stock amounts use cost_amount
		// for negative ids and count times cost_price otherwise. Difference is accounting minus
		// stock, with NULL counted as 0. Status is tested in order: no accounting member, no stock
		// member, then a difference under 2, e.g. stock 1000.00 and booked 1001.50 gives 1.50,
		// 'Afstemt', then a NULL booked amount, then 'Ikke afstemt'. Link comments are merged only
		// for groups that are not balanced. Voucher lists are cut at 190 characters, comments at
		// 400 and details at 900. Membership is written to bridge_appendix_group_members, and
		// #acct_key is kept open for the next batch.
		RunAmountUpdate(azure, $@"
			TRUNCATE TABLE dim_appendix_group;

			-- Pre-aggregate facts by key ONCE (single pass + hash aggregate), then join to #node. CTEs are not
			-- materialised in SQL Server, so the old stock/acct CTEs (correlated fact subqueries) were re-evaluated
			-- per group -> O(groups x facts), which timed out on large POS chains. Temp tables keyed
			-- by grp collapse the rollup to one fact pass + indexed lookups.
			CREATE INDEX IX_node_grp ON #node (grp);

			DROP TABLE IF EXISTS #stkey;
			SELECT se.key_stock_appendix AS k,
				SUM(CASE WHEN se.id < 0 THEN se.cost_amount ELSE se.[count] * se.cost_price END) AS amt,
				MAX(se.stock_date) AS dt
			INTO #stkey FROM fact_stock_entries se GROUP BY se.key_stock_appendix;
			CREATE CLUSTERED INDEX IX_stkey ON #stkey (k);

			DROP TABLE IF EXISTS #stno;
			SELECT l.key_stock_appendix AS k, MAX(l.stock_appendix_no) AS no
			INTO #stno FROM dim_appendix_link l GROUP BY l.key_stock_appendix;
			CREATE CLUSTERED INDEX IX_stno ON #stno (k);

			-- Distinct known reasons per stock key, ONCE. The comment/comment_detail STRING_AGG below otherwise
			-- joined #node to dim_appendix_link (949k rows) on the UNINDEXED key_stock_appendix per group, with huge
			-- clustered groups -> 160s+ for a single comment column (measured). Pre-aggregating collapses it to an
			-- indexed lookup.
			DROP TABLE IF EXISTS #stcomment;
			SELECT DISTINCT l.key_stock_appendix AS k, l.comment, l.comment_detail
			INTO #stcomment FROM dim_appendix_link l
			WHERE l.comment IS NOT NULL OR l.comment_detail IS NOT NULL;
			CREATE CLUSTERED INDEX IX_stcomment ON #stcomment (k);

			DROP TABLE IF EXISTS #invacct;
			SELECT bg.account_id
			INTO #invacct
			FROM bridge_account_group_accounts bg
			JOIN dim_account_groups g ON g.group_id = bg.group_id
			WHERE g.system_name = 'Inventory';
			CREATE CLUSTERED INDEX IX_invacct ON #invacct (account_id);

			DROP TABLE IF EXISTS #ackey;
			SELECT fe.key_accounting_appendix AS k,
				-- No ELSE: a key with entries but none on an Inventory account must aggregate to NULL (not 0),
				-- so the group's accounting_amount stays NULL and the status reads 'Finans-bilag uden
				-- lagerpostering' exactly as before — matching the old per-node correlated SUM.
				SUM(CASE WHEN ia.account_id IS NOT NULL THEN fe.amount END) AS amt,
				MAX(fe.appendix_no) AS no,
				MAX(fe.financial_date) AS dt
			INTO #ackey FROM fact_financial_entries fe
			LEFT JOIN #invacct ia ON ia.account_id = fe.account_id
			WHERE fe.key_accounting_appendix IS NOT NULL
			GROUP BY fe.key_accounting_appendix;
			CREATE CLUSTERED INDEX IX_ackey ON #ackey (k);

			DROP TABLE IF EXISTS #stock;
			SELECT n.grp, n.k, sk.amt, sk.dt, sn.no
			INTO #stock FROM #node n
			LEFT JOIN #stkey sk ON sk.k = n.k
			LEFT JOIN #stno sn ON sn.k = n.k
			WHERE n.side = 'S';
			CREATE CLUSTERED INDEX IX_stock_grp ON #stock (grp);

			DROP TABLE IF EXISTS #acct;
			SELECT n.grp, n.k, ak.amt, ak.no, ak.dt
			INTO #acct FROM #node n
			LEFT JOIN #ackey ak ON ak.k = n.k
			WHERE n.side = 'A';
			CREATE CLUSTERED INDEX IX_acct_grp ON #acct (grp);

			DROP TABLE IF EXISTS #meta;
			SELECT n.grp,
				MIN(CASE WHEN n.side = 'S' THEN CAST(LEFT(n.k, CHARINDEX('_', n.k) - 1) AS INT) END) AS stock_meta,
				MIN(CASE WHEN n.side = 'A' THEN CAST(LEFT(n.k, CHARINDEX('_', n.k) - 1) AS INT) END) AS acct_meta
			INTO #meta FROM #node n GROUP BY n.grp;
			CREATE CLUSTERED INDEX IX_meta_grp ON #meta (grp);

			DROP TABLE IF EXISTS #grp;
			SELECT g.grp,
				(SELECT SUM(s2.amt) FROM #stock s2 WHERE s2.grp = g.grp) AS stock_amount,
				(SELECT SUM(a2.amt) FROM #acct a2 WHERE a2.grp = g.grp) AS accounting_amount,
				COALESCE((SELECT MAX(s2.dt) FROM #stock s2 WHERE s2.grp = g.grp),
					 (SELECT MAX(a2.dt) FROM #acct a2 WHERE a2.grp = g.grp)) AS group_date,
				(SELECT COUNT(*) FROM #stock s2 WHERE s2.grp = g.grp) AS stock_count,
				(SELECT COUNT(*) FROM #acct a2 WHERE a2.grp = g.grp) AS accounting_count,
				m.stock_meta, m.acct_meta
			INTO #grp
			FROM (SELECT DISTINCT grp FROM #node) g
			LEFT JOIN #meta m ON m.grp = g.grp;
			CREATE CLUSTERED INDEX IX_grp ON #grp (grp);

			INSERT INTO dim_appendix_group (group_key, stock_appendix_numbers, accounting_appendix_numbers,
				stock_appendix_count, accounting_appendix_count, stock_amount, accounting_amount, difference,
				group_date, stock_metadata_record_id, accounting_metadata_record_id, dw_meta_id,
				metadata_record_name, status, comment, comment_detail)
			SELECT
				g.grp,
				LEFT(ISNULL((SELECT STRING_AGG(CAST(s.no AS NVARCHAR(MAX)), ', ') WITHIN GROUP (ORDER BY s.no)
				             FROM #stock s WHERE s.grp = g.grp), ''), 190),
				LEFT(ISNULL((SELECT STRING_AGG(CAST(a.no AS NVARCHAR(MAX)), ', ') WITHIN GROUP (ORDER BY a.no)
				             FROM #acct a WHERE a.grp = g.grp), ''), 190),
				g.stock_count,
				g.accounting_count,
				g.stock_amount,
				g.accounting_amount,
				ISNULL(g.accounting_amount, 0) - ISNULL(g.stock_amount, 0),
				g.group_date,
				g.stock_meta,
				g.acct_meta,
				-- dim_dw_meta has already unified the stock and finance ledger into one dw_meta_id. We
				-- prefer the row where BOTH sides match; otherwise the side the group has.
				COALESCE(
					(SELECT MIN(dm.dw_meta_id) FROM dim_dw_meta dm
					  WHERE dm.stock_meta_id = g.stock_meta AND dm.financial_meta_id = g.acct_meta),
					(SELECT MIN(dm.dw_meta_id) FROM dim_dw_meta dm WHERE dm.stock_meta_id = g.stock_meta),
					(SELECT MIN(dm.dw_meta_id) FROM dim_dw_meta dm WHERE dm.financial_meta_id = g.acct_meta)),
				COALESCE(
					(SELECT MIN(dm.display_name) FROM dim_dw_meta dm
					  WHERE dm.stock_meta_id = g.stock_meta AND dm.financial_meta_id = g.acct_meta),
					(SELECT MIN(dm.display_name) FROM dim_dw_meta dm WHERE dm.stock_meta_id = g.stock_meta),
					(SELECT MIN(dm.display_name) FROM dim_dw_meta dm WHERE dm.financial_meta_id = g.acct_meta)),
				CASE
					WHEN g.accounting_count = 0 THEN N'Mangler finans-bilag'
					WHEN g.stock_count = 0      THEN N'Ingen lager-bilag'
					WHEN ABS(ISNULL(g.accounting_amount, 0) - ISNULL(g.stock_amount, 0)) < 2 THEN N'Afstemt'
					-- The accounting voucher EXISTS, but has no posting on a stock account. That is a different case than
					-- 'the amounts deviate': here there is no booked stock at all, so there is nothing to
					-- compare — and a user who sees a voucher number next to an empty Booked column
					-- must be able to see why. Tested AFTER 'Afstemt', so a group where neither stock nor
					-- finance has moved is still called reconciled.
					WHEN g.accounting_amount IS NULL THEN N'Finans-bilag uden lagerpostering'
					ELSE N'Ikke afstemt'
				END,
				-- Merged reasons: distinct comments from the group's stock vouchers. A group can have several
				-- different reasons, and they must all be included — not only the first voucher's. But ONLY if the group
				-- actually deviates: the reasons are computed per voucher, so a group that balances would otherwise
				-- carry an explanation for a deviation that does not exist (verified at northwindtenant: the group
				-- 1011591+1011600 balances to 0,00 but inherited 'Kategori danner ikke vareforbrug').
				CASE WHEN g.accounting_count > 0 AND g.stock_count > 0
				          AND ABS(ISNULL(g.accounting_amount, 0) - ISNULL(g.stock_amount, 0)) < 2 THEN NULL ELSE
				LEFT((SELECT STRING_AGG(CAST(c.comment AS NVARCHAR(MAX)), ' · ')
				             FROM (SELECT DISTINCT l.comment
				                   FROM #node n2
				                   JOIN #stcomment l ON l.k = n2.k
				                   WHERE n2.side = 'S' AND n2.grp = g.grp AND l.comment IS NOT NULL) c), 400) END,
				CASE WHEN g.accounting_count > 0 AND g.stock_count > 0
				          AND ABS(ISNULL(g.accounting_amount, 0) - ISNULL(g.stock_amount, 0)) < 2 THEN NULL ELSE
				LEFT((SELECT STRING_AGG(CAST(c.comment_detail AS NVARCHAR(MAX)), ' · ')
				             FROM (SELECT DISTINCT l.comment_detail
				                   FROM #node n2
				                   JOIN #stcomment l ON l.k = n2.k
				                   WHERE n2.side = 'S' AND n2.grp = g.grp AND l.comment_detail IS NOT NULL) c), 900) END
			FROM #grp g;

			DROP TABLE #invacct; DROP TABLE #stkey; DROP TABLE #stno; DROP TABLE #stcomment; DROP TABLE #ackey;
			DROP TABLE #stock; DROP TABLE #acct; DROP TABLE #meta; DROP TABLE #grp;

			-- Membership is persisted, so the report can join from a voucher to its group, and so
			-- the invariant can be verified: both ends of a bridge pair MUST be in the same group.
			TRUNCATE TABLE bridge_appendix_group_members;
			INSERT INTO bridge_appendix_group_members (group_key, side, appendix_key)
			SELECT grp, side, k FROM #node;

			-- The reason rules below all map appendix_no/ou_id -> key_accounting_appendix. Materialise it ONCE,
			-- restricted to the accounting appendixes that are actually in the (windowed) groups — every reason rule
			-- joins through bridge_appendix_group_members (side 'A') anyway, so a key outside it can never match, and
			-- the result is identical. On a large tenant this turns a 600k+ fact_financial_entries scan, recomputed
			-- per rule, into one small lookup, keeping the reason phase proportional to the reconciliation window.
			DROP TABLE IF EXISTS #acct_key;
			SELECT DISTINCT fe.appendix_no, fe.ou_id, fe.key_accounting_appendix
			INTO #acct_key
			FROM fact_financial_entries fe
			WHERE fe.key_accounting_appendix IS NOT NULL
			  AND fe.key_accounting_appendix IN (SELECT appendix_key FROM bridge_appendix_group_members WHERE side = 'A');
			CREATE CLUSTERED INDEX IX_acct_key ON #acct_key (appendix_no, ou_id);", "grupper + medlemskab");

		// Rules run in a fixed order. The neutral-credit rule sets 'Afstemt', so no later rule,
		// which all need 'Ikke afstemt' or 'Ingen lager-bilag', touches those groups. The
		// dispatch, service and manual-account rules overwrite any comment already there, so the
		// manual-account rule wins over the service rule; the pure-service rule only fills an
		// empty comment. The neutral rule needs no stock voucher, a non-zero booked amount, the
		// same sign, and at least 90 percent coverage. Example: booked -10,000 with converted cost
		// -9,950 passes, since 9,950 ≥ 9,000, and stock_amount is then set to -10,000 with
		// difference 0.
		RunAmountUpdate(azure, @"
			-- Stock-neutral credit conversions: when a purchase OR sales invoice is credited in FULL, Misavia
			-- converts its stock entries to non-stock (NonStockEntry kind 6=Converted / 7=CreditNote) and DELETES
			-- the stock entries deliberately (ConvertCreditNoteEntriesToNonStockWorkerProcessor), taking it
			-- entirely out of FIFO as if it had never happened. The finance bilag is therefore left with a
			-- stock-account posting but no stock bilag at all. On the sales side both the invoice and its credit
			-- note each carry their own converted non-stock, so each nets to zero on its own.
			--
			-- Such a bilag has NO inventory-value impact: the goods came in and went out, and what remains is
			-- non-stock (which by definition is not inventory). It is neutral by CONSTRUCTION — the exact kroner
			-- do not prove it. We must NOT do amount arithmetic against the non-stock value: the non-stock
			-- conversion carries the entry's CURRENT (possibly cost-price-regulated) cost, while finance reversed
			-- the ORIGINAL capitalised cost, so subtracting them would leak the regulation delta out as a phantom
			-- difference that means nothing for inventory value.
			--
			-- So we use the converted non-stock value only as a DETECTOR (does a matching credit conversion exist
			-- for this bilag?) plus a coverage guard (it must substantially cover the finance amount, so a genuine
			-- PARTIAL credit is not silently zeroed), then present the group as reconciled with difference 0.
			-- The converted NonStockEntry INHERITS the stock posting's ExternalReference, so source_type =
			-- 'PurchaseInvoiceItem' and source_id is the line id: nse -> fact_purchase_invoice_lines ->
			-- fact_purchase_invoices -> the finance bilag's key_accounting_appendix (via fact_financial_entries,
			-- so the key is exactly the one the group uses).
			WITH neutral_src AS (
				-- Purchase side: the converted non-stock inherits the purchase line ref (source_type =
				-- 'PurchaseInvoiceItem'), so it links back to its own purchase bilag.
				SELECT ak.key_accounting_appendix AS k, nse.quantity * nse.cost_price AS cost
				FROM fact_non_stock_entries nse
				JOIN fact_purchase_invoice_lines pil ON pil.id = nse.source_id
				JOIN fact_purchase_invoices pi ON pi.id = pil.purchase_invoice_id
				JOIN #acct_key ak ON ak.appendix_no = pi.accounting_appendix_no AND ak.ou_id = pi.ou_id
				WHERE nse.source_type = 'PurchaseInvoiceItem' AND nse.kind IN (6, 7)
				UNION ALL
				-- Sales side (same mechanism): a fully-credited sales invoice AND its credit note each convert
				-- their OWN stock entries to non-stock. The non-stock inherits the invoice line ref (source_type =
				-- 'InvoiceItem'), so each side links back to its own finance bilag and nets to zero on its own —
				-- no invoice-to-credit-note pairing is needed.
				SELECT ak.key_accounting_appendix AS k, nse.quantity * nse.cost_price AS cost
				FROM fact_non_stock_entries nse
				JOIN fact_invoice_lines il ON il.id = nse.source_id
				JOIN fact_invoices inv ON inv.id = il.invoice_id
				JOIN #acct_key ak ON ak.appendix_no = inv.accounting_appendix_no AND ak.ou_id = inv.ou_id
				WHERE nse.source_type = 'InvoiceItem' AND nse.kind IN (6, 7)
				UNION ALL
				-- Sales-order side: the sale was invoiced THROUGH a sales order, so the stock entry (and the
				-- non-stock it converted to) inherited the ORDER line ref (source_type = 'SaleOrderItem' — the
				-- Misavia spelling has no 's' after 'Sale'), not the invoice line. Link the order item back to the
				-- finance bilag via the invoice line that invoiced it (fact_invoice_lines.sales_order_item_id, the
				-- same key the dispatch-bug rule uses). Without this branch a fully-credited sales-order sale shows
				-- as a lone 'Ingen lager-bilag' finance bilag even though its goods left via non-stock.
				SELECT ak.key_accounting_appendix AS k, nse.quantity * nse.cost_price AS cost
				FROM fact_non_stock_entries nse
				JOIN fact_invoice_lines il ON il.sales_order_item_id = nse.source_id
				JOIN fact_invoices inv ON inv.id = il.invoice_id
				JOIN #acct_key ak ON ak.appendix_no = inv.accounting_appendix_no AND ak.ou_id = inv.ou_id
				WHERE nse.source_type = 'SaleOrderItem' AND nse.kind IN (6, 7)
			),
			neutral AS (
				SELECT k, SUM(cost) AS cost FROM neutral_src GROUP BY k
			),
			grp_neutral AS (
				SELECT m.group_key, SUM(n.cost) AS cost
				FROM bridge_appendix_group_members m
				JOIN neutral n ON n.k = m.appendix_key
				WHERE m.side = 'A'
				GROUP BY m.group_key
			)
			UPDATE g SET
				-- Neutral by construction: whole bilag converted out of stock -> mirror finance so the row reads
				-- as reconciled, and drop the difference (cost-price-regulation noise is not an inventory diff).
				stock_amount = g.accounting_amount,
				difference = 0,
				status = N'Afstemt',
				comment = N'Fuldt krediteret — lager-neutralt (posteringer konverteret til ikke-lager, taget ud af FIFO)',
				comment_detail = N'Bilaget blev fuldt krediteret; lager-posteringerne blev konverteret til ikke-lager og taget ud af FIFO. Der er ingen lagerværdi-effekt — bilaget er neutralt både lager- og finansmæssigt. Gælder både købs- og salgsfakturaer (fakturaen og dens kreditnota netter hver for sig). Ikke en fejl.'
			FROM dim_appendix_group g
			JOIN grp_neutral gn ON gn.group_key = g.group_key
			WHERE g.stock_appendix_count = 0
			  AND g.accounting_amount IS NOT NULL
			  AND g.accounting_amount <> 0
			  -- Coverage guard: the credit conversion must cover substantially all of the finance amount and
			  -- point the same way. A genuine partial credit (only some lines converted) falls below this and
			  -- is left as a real difference to investigate. Cost-price-regulation noise (<~1%) passes easily.
			  AND SIGN(gn.cost) = SIGN(g.accounting_amount)
			  AND ABS(gn.cost) >= 0.90 * ABS(g.accounting_amount);

			-- Known Misavia bug: an order line that is dispatched by the INVOICE itself (not by the order —
			-- shown in the order as 'Afsendt 0 (+ af faktura 1)') gets its stock movement created on the
			-- invoice's own lager-bilag, but its cost of goods (vareforbrug) is never booked to finance. The
			-- group then reads lager > bogfoert by exactly the cost of those lines. Signature in the DW: stock
			-- entries with source_type = 'InvoiceItem' whose invoice line carries a sales_order_item_id (the
			-- line originates from a sales order). The order-dispatched twin is excluded automatically — its
			-- stock entry has source_type 'SaleOrderItem' on the order's lager-bilag; direct invoice lines
			-- (no order ref) have sales_order_item_id NULL. cost is count * cost_price, the same basis as
			-- stock_amount, so the sum equals the group's stock contribution of exactly these lines.
			--
			-- Fire ONLY when that sum matches the group difference to the oere: the reason can then never mask
			-- a difference that is not exactly this bug (a partial-booked group would not match and is left as
			-- a plain 'Ikke afstemt'). Status stays 'Ikke afstemt' — the vareforbrug genuinely IS missing, so
			-- this is a real (if explained) divergence, not a neutral one. The reason is prefixed with '*' to
			-- flag a known bug rather than an ordinary status.
			WITH dispatch_bug AS (
				SELECT m.group_key, SUM(se.[count] * se.cost_price) AS cost
				FROM bridge_appendix_group_members m
				JOIN fact_stock_entries se ON se.key_stock_appendix = m.appendix_key
				JOIN fact_invoice_lines il ON il.id = se.source_id
				WHERE m.side = 'S'
				  AND se.source_type = 'InvoiceItem'
				  AND il.sales_order_item_id IS NOT NULL
				GROUP BY m.group_key
			)
			UPDATE g SET
				comment = N'* Lager forbrugt uden bogført vareforbrug',
				comment_detail = N'Ordre-linjer afsendt af selve fakturaen (ikke af ordren) fik oprettet lager-udgang, men vareforbruget blev ikke bogført. Differencen svarer præcis til kostprisen på de linjer.'
			FROM dim_appendix_group g
			JOIN dispatch_bug db ON db.group_key = g.group_key
			WHERE g.status = N'Ikke afstemt'
			  AND g.difference > 0
			  AND ABS(ABS(db.cost) - g.difference) < 0.005;

			-- Service product (ydelse) booked to a stock account: a purchase-invoice line whose product is a
			-- service (ProductKind.Service = 4, e.g. hours) is posted to a stock account, but a service creates
			-- no stock entry. The group then reads bogfoert > lager by exactly that line's amount. This often
			-- stems from a category setup that has since been corrected — so the reason describes the POSTING on
			-- the bilag, not the current config (which may no longer be wrong). Detect via the purchase-invoice
			-- lines joined to dim_products.kind; the reconciliation's 'bogfoert' already counts only stock-account
			-- postings, so a service line booked to a normal expense account never reaches the difference and a
			-- mixed invoice simply fails the exact match. Fire ONLY on an exact oere-match to the difference with
			-- difference < 0 (bogfoert exceeds lager). Stays 'Ikke afstemt' — a real, explained divergence.
			--
			-- The line set is the data health check's (PurchaseLineAccounts / ServiceProductStockAccountOverlap): the
			-- line's own ProductKind snapshot (product_kind, falling back to the product's current kind for lines synced
			-- before the column) and the account it was BOOKED on (booked_account_number) in the Inventory group. A
			-- service line booked to an expense account no longer counts, so the exact match is against the right amount.
			WITH service AS (
				SELECT ak.key_accounting_appendix AS k, SUM(pil.amount) AS amt
				FROM fact_purchase_invoice_lines pil
				JOIN fact_purchase_invoices pi ON pi.id = pil.purchase_invoice_id
				JOIN #acct_key ak ON ak.appendix_no = pi.accounting_appendix_no AND ak.ou_id = pi.ou_id
				LEFT JOIN dim_products p ON p.product_id = pil.product_id
				WHERE COALESCE(pil.product_kind, p.kind) = 4
				  AND (pil.booked_account_number IS NULL
				       OR pil.booked_account_number IN (
						  SELECT a.number FROM dim_accounts a
						  JOIN bridge_account_group_accounts bg ON bg.account_id = a.account_id
						  JOIN dim_account_groups g2 ON g2.group_id = bg.group_id
						  WHERE g2.system_name = 'Inventory'))
				GROUP BY ak.key_accounting_appendix
			),
			grp_service AS (
				SELECT m.group_key, SUM(s.amt) AS amt
				FROM bridge_appendix_group_members m
				JOIN service s ON s.k = m.appendix_key
				WHERE m.side = 'A'
				GROUP BY m.group_key
			)
			UPDATE g SET
				comment = N'Ydelse bogført på lagerkonto',
				comment_detail = N'Ydelseslinjer (fx timer) er bogført på en lagerkonto på dette bilag. Ydelser danner ikke lager, så beløbet indgår i bogført lager uden en tilsvarende lager-bevægelse. Differencen svarer præcis til de linjers beløb.'
			FROM dim_appendix_group g
			JOIN grp_service gs ON gs.group_key = g.group_key
			-- Two manifestations, same root cause: a mixed invoice (stock + service) reads 'Ikke afstemt' with
			-- difference < 0, while a pure-service invoice (no stock line at all) has no stock bilag and reads
			-- 'Ingen lager-bilag' with difference > 0 (bogfoert is entirely the service amount). Same-sign +
			-- exact oere-match keeps it to genuinely service-driven differences.
			WHERE g.status IN (N'Ikke afstemt', N'Ingen lager-bilag')
			  AND g.difference <> 0
			  AND SIGN(gs.amt) = SIGN(g.difference)
			  AND ABS(ABS(gs.amt) - ABS(g.difference)) < 0.005;

			-- Contra account manually changed to a stock account: on a purchase-invoice line a user overrode the
			-- finance account (IsFinancialDataChangedManually) to a stock account. Unlike the service-via-category
			-- case above, this is a deliberate manual choice, so it gets its own reason. Runs AFTER the service
			-- rule so that when a line is BOTH a service and manually re-accounted, the more specific 'manually
			-- changed' explanation wins. Detect: manual-flagged lines whose chosen account is in the Inventory
			-- account group; same-sign + exact oere-match to the difference keeps it precise.
			WITH manual_acct AS (
				SELECT ak.key_accounting_appendix AS k, SUM(pil.amount) AS amt
				FROM fact_purchase_invoice_lines pil
				JOIN fact_purchase_invoices pi ON pi.id = pil.purchase_invoice_id
				JOIN #acct_key ak ON ak.appendix_no = pi.accounting_appendix_no AND ak.ou_id = pi.ou_id
				WHERE pil.is_financial_data_changed_manually = 1
				  AND pil.contra_account_number IN (
					  SELECT a.number FROM dim_accounts a
					  JOIN bridge_account_group_accounts bg ON bg.account_id = a.account_id
					  JOIN dim_account_groups g2 ON g2.group_id = bg.group_id
					  WHERE g2.system_name = 'Inventory')
				GROUP BY ak.key_accounting_appendix
			),
			grp_manual AS (
				SELECT m.group_key, SUM(ma.amt) AS amt
				FROM bridge_appendix_group_members m
				JOIN manual_acct ma ON ma.k = m.appendix_key
				WHERE m.side = 'A'
				GROUP BY m.group_key
			)
			UPDATE g SET
				comment = N'Konto manuelt ændret til lagerkonto',
				comment_detail = N'På en eller flere linjer er finanskontoen manuelt ændret til en lagerkonto. Der dannes ikke lager af den postering, så beløbet indgår i bogført lager uden en tilsvarende lager-bevægelse. Differencen svarer præcis til de linjers beløb.'
			FROM dim_appendix_group g
			JOIN grp_manual gm ON gm.group_key = g.group_key
			WHERE g.status IN (N'Ikke afstemt', N'Ingen lager-bilag')
			  AND g.difference <> 0
			  AND SIGN(gm.amt) = SIGN(g.difference)
			  AND ABS(ABS(gm.amt) - ABS(g.difference)) < 0.005;

			-- Pure-service purchase invoice posted to a stock account: the whole bilag is services (ProductKind.Service
			-- = 4) with no stockable product line at all, yet its posting landed on an Inventory-group account (via a
			-- forkode / chosen account, a manual override whose contra account was not captured, or a partial-VAT
			-- reclass) — so bogfoert lager moves with no stock bilag. Unlike the exact-match service rule above the
			-- amount cannot be tied to one line (partial VAT splits it; a forkode hides the account), but it does not
			-- need to be: with no stockable line and no stock bilag the ENTIRE difference is service-driven by
			-- construction. A single stockable line (kind 1/2/3) blocks the rule, so it can never mask a real stock
			-- difference. Only fills a still-blank reason, so the exact-match rules above keep priority.
			WITH bilag_kinds AS (
				SELECT ak.key_accounting_appendix AS k,
				       MAX(CASE WHEN p.kind = 4 THEN 1 ELSE 0 END) AS has_service,
				       MAX(CASE WHEN p.kind IN (1, 2, 3) THEN 1 ELSE 0 END) AS has_stockable
				FROM fact_purchase_invoice_lines pil
				JOIN fact_purchase_invoices pi ON pi.id = pil.purchase_invoice_id
				JOIN #acct_key ak ON ak.appendix_no = pi.accounting_appendix_no AND ak.ou_id = pi.ou_id
				LEFT JOIN dim_products p ON p.product_id = pil.product_id
				GROUP BY ak.key_accounting_appendix
			),
			grp_kinds AS (
				SELECT m.group_key, MAX(bk.has_service) AS has_service, MAX(bk.has_stockable) AS has_stockable
				FROM bridge_appendix_group_members m
				JOIN bilag_kinds bk ON bk.k = m.appendix_key
				WHERE m.side = 'A'
				GROUP BY m.group_key
			)
			UPDATE g SET
				comment = N'Ydelse bogført på lagerkonto',
				comment_detail = N'Bilaget er et rent ydelses-køb (ingen lager-varer), men posteringen er endt på en lagerkonto — fx via forkode/valgt konto, manuel kontoændring eller delvis momsfradrag. Ydelser danner ikke lager, så beløbet indgår i bogført lager uden en tilsvarende lager-bevægelse.'
			FROM dim_appendix_group g
			JOIN grp_kinds gk ON gk.group_key = g.group_key
			WHERE g.status IN (N'Ikke afstemt', N'Ingen lager-bilag')
			  AND g.difference <> 0
			  AND g.stock_appendix_count = 0
			  AND g.comment IS NULL
			  AND gk.has_service = 1
			  AND gk.has_stockable = 0;", "årsager");

		// Only fills an empty comment, so reasons from the link table or from the earlier rules
		// take priority. A 'Ingen lager-bilag' group with any manual member always gets the
		// reason. An 'Ikke afstemt' group only gets it when its signed summed manual amount equals
		// the difference within 0.005; for example, manual 75.00 against a difference of 75.00
		// matches, but against -75.00 it does not.
		RunAmountUpdate(azure, @"
			-- Manual stock-account postings (dim_manual_stock_appendix): a voucher a user booked in a draft directly on a
			-- stock account, with no stock voucher behind it. A pure manual group ('Ingen lager-bilag') always gets the
			-- reason; a mixed group only when the manual amount explains its difference to the oere (same principle as
			-- the rules above). Often a deliberate correction — the reason says so, it is not called an error.
			WITH grp_manual AS (
				SELECT m.group_key, SUM(ms.manual_amount) AS amt
				FROM bridge_appendix_group_members m
				JOIN dim_manual_stock_appendix ms ON ms.key_accounting_appendix = m.appendix_key
				WHERE m.side = 'A'
				GROUP BY m.group_key
			)
			UPDATE g SET
				comment = N'Manuel finanspostering på lagerkonto',
				comment_detail = N'Bilaget er bogført manuelt i en kladde direkte på en lagerkonto, uden et lagerbilag bag. Det flytter bogført lager uden en lagerbevægelse. Ofte en bevidst regulering (fx en momsrettelse eller revisorens regulering) — så skal lagerværdien passe til den.'
			FROM dim_appendix_group g
			JOIN grp_manual gm ON gm.group_key = g.group_key
			WHERE g.comment IS NULL
			  AND (g.status = N'Ingen lager-bilag'
			       OR (g.status = N'Ikke afstemt' AND ABS(gm.amt - g.difference) < 0.005));", "manuelle finansbilag");
		// Sums count times cost_price_delta over adjustments made after a stock draft was booked
		// and never booked in accounting, per group, through the stock-side members. It fires only
		// when that sum plus the difference is under 0.05 and the sum is at least 1. Example: 10
		// units with a delta of 2.50 give 25.00, which explains a difference of -25.00 (or down to
		// about -24.96). The comment is replaced only if it is empty or holds the generic
		// 'Manuel/intern postering'.
		RunAmountUpdate(azure, $@"
			-- Cost price adjusted after booking, adjustment never booked (known Misavia bug): a stock draft books its
			-- accounting from the stock entries' cost price at booking time, and the cost price adjustment queued by the
			-- booking changes it right after. Nothing books that adjustment for stock draft entries, so the record stays
			-- is_accounting_handled = 0 and finance keeps the old cost. The group's difference (booked - stock) is then
			-- -SUM(count * cost_price_delta) over those records. Fires only when that explains the difference within 5 oere
			-- (finance rounds each line, stock keeps fractional oere), and only replaces the generic link reason
			-- 'Manuel/intern postering' (or a blank one), so it never masks the exact rules above.
			WITH unbooked AS (
				SELECT m.group_key, SUM(se.[count] * a.cost_price_delta) AS amt
				FROM fact_cost_price_adjustments a
				JOIN fact_stock_entries se ON se.id = a.stock_entry_id
				JOIN bridge_appendix_group_members m ON m.appendix_key = se.key_stock_appendix AND m.side = 'S'
				WHERE a.is_accounting_handled = 0
				  AND a.is_stock_draft_booked = 1
				GROUP BY m.group_key
			)
			UPDATE g SET
				comment = N'* Kostpris reguleret efter bogføring',
				comment_detail = N'Lagerposternes kostpris blev reguleret lige efter bogføringen, men reguleringen er aldrig bogført i finans (kendt fejl ved lagerkladder, fx flytning mellem lokationer). Finans står derfor med den gamle kostpris. Differencen svarer præcis til de ubogførte reguleringer.'
			FROM dim_appendix_group g
			JOIN unbooked u ON u.group_key = g.group_key
			WHERE g.status = N'Ikke afstemt'
			  AND (g.comment IS NULL OR g.comment = N'Manuel/intern postering')
			  AND ABS(u.amt) >= 1
			  AND ABS(u.amt + g.difference) < 0.05;", "ubogførte kostpris-reguleringer");
		// Hints go in difference_hint rather than comment, so they sit alongside any reason. Only
		// 'Ikke afstemt' groups with an absolute difference of at least 2 get lines in #gline, and
		// #gapx sums those lines per voucher number, leaving out lines with no number. Matches
		// compare absolute values within 0.005, so the sign of the difference is ignored. Steps 2
		// to 5 only fill a still-empty hint, and TOP 1 with ORDER BY picks the lowest numbers. The
		// caps bound the work: 300 lines give 44,850 pairs, and 60 lines give 34,220 triples. The
		// batch ends by dropping #node.
		RunAmountUpdate(azure, @"
			-- 'Trace': when the difference exactly matches something concrete in the group, it is written in plain text,
			-- so one knows what to look up. The search space is bound to the GROUP'S OWN vouchers and lines —
			-- typically a handful — so an exact oere-match on two products is not a coincidental collision,
			-- but most likely the reason (e.g. two products set up incorrectly).
			-- The steps are taken in order of how simple the explanation is; the first hit wins:
			--   1) one whole stock voucher       — a voucher that is not booked with
			--   2) one single stock entry        — one line booked wrongly or missing
			--   3) two stock vouchers together
			--   4) two stock entries together    — e.g. two products with the same wrong setup
			--   5) three stock entries together
			-- The combination caps (300 lines for pairs, 60 for triples) keep large POS groups from
			-- exploding; they affect few groups, and there a combination trace is the least certain anyway.
			DROP TABLE IF EXISTS #gline;
			CREATE TABLE #gline (group_key NVARCHAR(43) NOT NULL, line_id INT NOT NULL,
				apx_no INT NULL, product NVARCHAR(400) NULL, amt DECIMAL(28,4) NOT NULL,
				PRIMARY KEY (group_key, line_id));

			INSERT INTO #gline (group_key, line_id, apx_no, product, amt)
			SELECT m.group_key, se.id,
				(SELECT MAX(l.stock_appendix_no) FROM dim_appendix_link l WHERE l.key_stock_appendix = m.appendix_key),
				p.display_name,
				CASE WHEN se.id < 0 THEN se.cost_amount ELSE se.[count] * se.cost_price END
			FROM bridge_appendix_group_members m
			JOIN dim_appendix_group g ON g.group_key = m.group_key
			JOIN fact_stock_entries se ON se.key_stock_appendix = m.appendix_key
			LEFT JOIN dim_products p ON p.product_id = se.product_id
			WHERE m.side = 'S' AND g.status = N'Ikke afstemt' AND ABS(g.difference) >= 2;

			DROP TABLE IF EXISTS #gapx;
			CREATE TABLE #gapx (group_key NVARCHAR(43) NOT NULL, apx_no INT NOT NULL, amt DECIMAL(28,4) NOT NULL,
				PRIMARY KEY (group_key, apx_no));
			INSERT INTO #gapx (group_key, apx_no, amt)
			SELECT group_key, apx_no, SUM(amt) FROM #gline WHERE apx_no IS NOT NULL GROUP BY group_key, apx_no;

			-- 1) one whole stock voucher
			UPDATE g SET difference_hint = x.hint
			FROM dim_appendix_group g
			CROSS APPLY (
				SELECT TOP 1 N'Differencen svarer præcis til hele lager-bilag ' + CAST(a.apx_no AS NVARCHAR(20))
					+ N' (' + FORMAT(a.amt, 'N2', 'da-DK') + N') — kontrollér om det bilag er bogført med' AS hint
				FROM #gapx a
				WHERE a.group_key = g.group_key AND ABS(ABS(a.amt) - ABS(g.difference)) < 0.005
				ORDER BY a.apx_no
			) x
			WHERE g.status = N'Ikke afstemt' AND ABS(g.difference) >= 2;

			-- 2) one single stock entry
			UPDATE g SET difference_hint = x.hint
			FROM dim_appendix_group g
			CROSS APPLY (
				SELECT TOP 1 N'Differencen svarer præcis til én lagerpost på bilag ' + CAST(l.apx_no AS NVARCHAR(20))
					+ N': ' + COALESCE(l.product, N'ukendt vare') + N' (' + FORMAT(l.amt, 'N2', 'da-DK') + N')' AS hint
				FROM #gline l
				WHERE l.group_key = g.group_key AND ABS(ABS(l.amt) - ABS(g.difference)) < 0.005
				ORDER BY l.line_id
			) x
			WHERE g.status = N'Ikke afstemt' AND ABS(g.difference) >= 2 AND g.difference_hint IS NULL;

			-- 3) two stock vouchers together
			UPDATE g SET difference_hint = x.hint
			FROM dim_appendix_group g
			CROSS APPLY (
				SELECT TOP 1 N'Differencen svarer præcis til lager-bilag ' + CAST(a1.apx_no AS NVARCHAR(20))
					+ N' og ' + CAST(a2.apx_no AS NVARCHAR(20)) + N' tilsammen ('
					+ FORMAT(a1.amt, 'N2', 'da-DK') + N' + ' + FORMAT(a2.amt, 'N2', 'da-DK') + N')' AS hint
				FROM #gapx a1
				JOIN #gapx a2 ON a2.group_key = a1.group_key AND a2.apx_no > a1.apx_no
				WHERE a1.group_key = g.group_key
				  AND ABS(ABS(a1.amt + a2.amt) - ABS(g.difference)) < 0.005
				ORDER BY a1.apx_no, a2.apx_no
			) x
			WHERE g.status = N'Ikke afstemt' AND ABS(g.difference) >= 2 AND g.difference_hint IS NULL;

			-- 4) two stock entries together
			UPDATE g SET difference_hint = x.hint
			FROM dim_appendix_group g
			CROSS APPLY (
				SELECT TOP 1 N'Differencen svarer præcis til to lagerposter tilsammen: '
					+ COALESCE(l1.product, N'ukendt vare') + N' (' + FORMAT(l1.amt, 'N2', 'da-DK') + N') på bilag '
					+ CAST(l1.apx_no AS NVARCHAR(20)) + N' og ' + COALESCE(l2.product, N'ukendt vare')
					+ N' (' + FORMAT(l2.amt, 'N2', 'da-DK') + N') på bilag ' + CAST(l2.apx_no AS NVARCHAR(20))
					+ N' — kontrollér opsætningen på de to varer' AS hint
				FROM #gline l1
				JOIN #gline l2 ON l2.group_key = l1.group_key AND l2.line_id > l1.line_id
				WHERE l1.group_key = g.group_key
				  AND ABS(ABS(l1.amt + l2.amt) - ABS(g.difference)) < 0.005
				ORDER BY l1.line_id, l2.line_id
			) x
			WHERE g.status = N'Ikke afstemt' AND ABS(g.difference) >= 2 AND g.difference_hint IS NULL
			  AND (SELECT COUNT(*) FROM #gline l WHERE l.group_key = g.group_key) <= 300;

			-- 5) three stock entries together
			UPDATE g SET difference_hint = x.hint
			FROM dim_appendix_group g
			CROSS APPLY (
				SELECT TOP 1 N'Differencen svarer præcis til tre lagerposter tilsammen: '
					+ COALESCE(l1.product, N'?') + N' (' + FORMAT(l1.amt, 'N2', 'da-DK') + N'), '
					+ COALESCE(l2.product, N'?') + N' (' + FORMAT(l2.amt, 'N2', 'da-DK') + N') og '
					+ COALESCE(l3.product, N'?') + N' (' + FORMAT(l3.amt, 'N2', 'da-DK') + N')' AS hint
				FROM #gline l1
				JOIN #gline l2 ON l2.group_key = l1.group_key AND l2.line_id > l1.line_id
				JOIN #gline l3 ON l3.group_key = l1.group_key AND l3.line_id > l2.line_id
				WHERE l1.group_key = g.group_key
				  AND ABS(ABS(l1.amt + l2.amt + l3.amt) - ABS(g.difference)) < 0.005
				ORDER BY l1.line_id, l2.line_id, l3.line_id
			) x
			WHERE g.status = N'Ikke afstemt' AND ABS(g.difference) >= 2 AND g.difference_hint IS NULL
			  AND (SELECT COUNT(*) FROM #gline l WHERE l.group_key = g.group_key) <= 60;

			DROP TABLE #gline;
			DROP TABLE #gapx;

			DROP TABLE #node;", "spor (trace)");

		// Counts on the same connection after every batch has completed, so the result reflects
		// the finished table.
		using var check = new Microsoft.Data.SqlClient.SqlCommand("SELECT COUNT(*) FROM dim_appendix_group", azure);
		return (int)check.ExecuteScalar()!;
	}

	/// <summary>
	/// Runs one SQL batch that returns no result set, with a 1800-second timeout, which is twice
	/// the bulk-load queries' limit. An exception from one batch propagates out of BuildGroups, so
	/// the batches after it do not run.
	/// </summary>
	private void RunAmountUpdate(Microsoft.Data.SqlClient.SqlConnection azure, string sql, string? phase = null)
	{
		var sw = System.Diagnostics.Stopwatch.StartNew();
		using var cmd = new Microsoft.Data.SqlClient.SqlCommand(sql, azure) { CommandTimeout = 1800 };
		cmd.ExecuteNonQuery();
		// Logs elapsed time in whole seconds under the phase label; a call without a label runs
		// silently.
		if (phase != null) Log($"  {phase}: {sw.Elapsed.TotalSeconds:N0}s");
	}

	private string CutoffFinancialClause() => ReconWindowFrom is { } from
		? $"AND fe.financial_date >= '{from:yyyy-MM-dd}'" : "";

	/// <summary>
	/// Refers to alias fe, so it only fits queries that name fact_financial_entries that way. Keys
	/// listed in dim_manual_stock_appendix pass whatever their date, while other orphans must fall
	/// inside the window. With no window start it adds no filter at all.
	/// </summary>
	private string OrphanAccountingClause() => ReconWindowFrom is { } from
		? $"AND (fe.financial_date >= '{from:yyyy-MM-dd}' OR fe.key_accounting_appendix IN (SELECT key_accounting_appendix FROM dim_manual_stock_appendix))"
		: "";

	/// <summary>
	/// Uses the plain cutoff date rather than the window, so the manual vouchers it filters reach
	/// back further than the reconciliation window when a lookback is configured.
	/// </summary>
	private string StockCutoffClause(string dateCol) => Ctx.CutoffDate is { } cutoff
		? $"AND {dateCol} >= '{cutoff:yyyy-MM-dd}'" : "";

	/// <summary>
	/// Takes the column to filter as an argument and returns an empty string when ReconWindowFrom
	/// is null, so the query then has no date limit.
	/// </summary>
	private string CutoffClause(string dateCol) => ReconWindowFrom is { } from
		? $"AND {dateCol} >= '{from:yyyy-MM-dd}'" : "";

	/// <summary>Start of the window the reconciliation tables are restricted to.</summary>
	private System.DateTimeOffset? ReconWindowFrom
	{
		// Picks the later of the cutoff date and now minus ReconciliationWindowDays, so a window
		// can only narrow the range set by the cutoff. Example: a cutoff 400 days ago with a
		// 365-day window gives 365 days ago, while a cutoff 100 days ago gives the cutoff.
		get
		{
			// With no positive window it falls back to the cutoff date, which may itself be null
			// and then removes every date filter that uses this property.
			if (Ctx.ReconciliationWindowDays is not { } days || days <= 0)
				return Ctx.CutoffDate;
			var sinceLookback = System.DateTimeOffset.UtcNow.AddDays(-days);
			return Ctx.CutoffDate is { } cutoff && cutoff > sinceLookback ? cutoff : sinceLookback;
		}
	}

	/// <summary>
	/// Limits unpaired stock vouchers to those with an entry on or after the window start. When no
	/// positive window is set, it returns nothing and every unpaired stock voucher in
	/// dim_appendix_link becomes a 'Mangler finans-bilag' group.
	/// </summary>
	private string ReconStockOrphanClause()
	{
		// Orphan stock vouchers older than the window are not red-flagged: they are also missing from
		// the finance side (same window).
		if (Ctx.ReconciliationWindowDays is not { } days || days <= 0 || ReconWindowFrom is not { } from)
			return "";
		// Relies on alias l for dim_appendix_link in the node insert; since the window days are
		// positive here, ReconWindowFrom always has a value at this point.
		return $"AND EXISTS (SELECT 1 FROM fact_stock_entries se WHERE se.key_stock_appendix = l.key_stock_appendix AND se.stock_date >= '{from:yyyy-MM-dd}')";
	}

	/// <summary>
	/// Inserted unquoted into an IN list, so it expects numeric ids. An empty set produces "IN ()",
	/// which SQL Server rejects, so the bridge query needs at least one accessible OU.
	/// </summary>
	private string Ous => string.Join(",", Ctx.AccessibleOuIds);
}
