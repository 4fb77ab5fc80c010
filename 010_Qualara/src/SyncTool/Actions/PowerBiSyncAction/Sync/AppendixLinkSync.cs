/*
 * Builds the dim_appendix_link bridge in the target database from source inventory, financial and
 * PoS tables. It then derives the reconciliation columns and the per-voucher revenue table from
 * that bridge. Sync chooses Full or Delta from the stored last-sync time and from whether the
 * target is empty. Both paths load stock appendix ids and split them into batches. Each batch runs
 * BuildProjectionSql on the source connection, copies rows through ReadRow into a DataTable shaped
 * by BuildSchema, and writes them to the target. After either path, FillReconciliationAmounts and
 * then BuildRevenueReconciliation rework the whole bridge and dim_revenue_appendix, which reads
 * the freshly written links.
 */
using Microsoft.Data.SqlClient;
using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>
/// Projects the stock↔accounting appendix correlation (inventory.StockAppendixSources ⨝
/// inventory.StockAppendixes ⨝ the source document) into dim_appendix_link, so PowerBI
/// can display the two numbers side by side and attribute the revenue a stock appendix sold.
///   Full  → TRUNCATE + re-project
///   Delta → MERGE stock appendixes touched by changed stock entries / appendix rows / source documents
/// </summary>
internal class AppendixLinkSync : BasePowerBiSync
{
    /// <summary>
    /// Key under which the state manager stores this entity's last-sync time; it matches the target
    /// table name used in the SQL below.
    /// </summary>
    public override string EntityName => "dim_appendix_link";

    public AppendixLinkSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
        : base(ctx, stateManager)
    {
    }

    /// <summary>
    /// Number of stock appendix ids per projection query and staging table; 4,500 ids run as
    /// batches of 2,000, 2,000 and 500, keeping each IN list and DataTable bounded.
    /// </summary>
    private const int BatchSize = 2000;

    public override int Sync()
    {
        // A stored value of DateTimeOffset.MinValue means no sync has been recorded, so the bridge
        // is rebuilt in full; any other value selects Delta from that timestamp.
        var lastSync = StateManager.GetLastSyncAt(EntityName);
        var mode = lastSync == DateTimeOffset.MinValue ? "Full" : "Delta";

        // An empty target forces a full rebuild even after a schema upgrade, where
        // the sync state is reset for every entity but the target table already exists.
        if (mode == "Delta" && IsTargetEmpty())
        {
            mode = "Full";
            Log("  dim_appendix_link is empty (likely schema upgrade) — forcing full rebuild.");
        }

        // Full returns the rows appended, Delta the rows upserted, or 0 when nothing changed; the
        // count never includes the reconciliation updates that follow.
        var records = mode == "Full" ? FullSync() : DeltaSync(lastSync, Ous);

        // Per-voucher booked amounts for the stock↔accounting reconciliation columns
        FillReconciliationAmounts();
        // Runs after FillReconciliationAmounts and after the projection because it reads
        // accounting keys and stock appendix numbers from dim_appendix_link; both steps rework
        // every row in either mode, not only the changed appendixes.
        BuildRevenueReconciliation();

        return records;
    }

    /// <summary>
    /// Revenue reconciliation: completes "your sales report vs. the bookkeeping" for the sales side.
    /// Per finans-bilag: booked net revenue (sales/hourwork/rental entries) vs. the revenue recognised by
    /// fact_realized_revenue_lines (charged, not returned, revenue-counting lines). dim_revenue_appendix
    /// names the transactions behind a difference via the comment codes (e.g. Produkt ikke medtaget i omsætning).
    /// </summary>
    private void BuildRevenueReconciliation()
    {
        Log("Building revenue reconciliation (booked vs sales revenue per finans-bilag)...");

        // One connection serves all four statements; each runs as its own command, so the TRUNCATE
        // completes before the INSERT starts.
        using var azure = OpenAzureSql();

        // dim_revenue_appendix is rebuilt from scratch on every run, so no row or comment survives
        // from the previous one.
        RunAmountUpdate(azure, "TRUNCATE TABLE dim_revenue_appendix;");

        // br sums postings on Revenue, HourlyWork and Rental group accounts per accounting voucher
        // and negates the total, so a sum of -1000 becomes booked_revenue 1000. sr sums ex-VAT
        // sales from fact_realized_revenue_lines reached through the stock appendix links. The
        // FULL OUTER JOIN keeps vouchers found on only one side, with 0 on the missing side, and
        // the COALESCEs take key, number and date from whichever side exists.
        RunAmountUpdate(azure, @"
            INSERT INTO dim_revenue_appendix (key_accounting_appendix, accounting_appendix_number, financial_date, booked_revenue, sales_revenue)
            SELECT
                COALESCE(br.k, sr.k),
                COALESCE(br.no, sr.no),
                COALESCE(br.dt, sr.dt),
                ISNULL(br.amt, 0),
                ISNULL(sr.amt, 0)
            FROM (
                SELECT fe.key_accounting_appendix AS k, MAX(fe.appendix_no) AS no, MAX(fe.financial_date) AS dt, -SUM(fe.amount) AS amt
                FROM fact_financial_entries fe
                WHERE fe.key_accounting_appendix IS NOT NULL
                  AND fe.account_id IN (
                      SELECT bg.account_id FROM bridge_account_group_accounts bg
                      JOIN dim_account_groups g ON g.group_id = bg.group_id
                      WHERE g.system_name IN ('Revenue', 'HourlyWork', 'Rental'))
                GROUP BY fe.key_accounting_appendix
            ) br
            FULL OUTER JOIN (
                SELECT dal.key_accounting_appendix AS k, MAX(dal.accounting_appendix_number) AS no, MAX(rr.financial_date) AS dt, SUM(rr.sales_amount_ex_vat) AS amt
                FROM fact_realized_revenue_lines rr
                JOIN dim_appendix_link dal ON dal.key_stock_appendix = rr.key_stock_appendix
                WHERE dal.key_accounting_appendix IS NOT NULL
                GROUP BY dal.key_accounting_appendix
            ) sr ON sr.k = br.k;");

        // The CASE order is the priority: a misbooked sales account wins, then an excluded action
        // code, then an excluded product, then booked revenue of at least 2 with no sales revenue,
        // so booked 1.50 with no sales gets no comment. When the action-code branch wins,
        // has_excluded_product is also 1, because an override of 0 makes the COALESCE 0, so
        // comment_detail shows excluded_detail. MAX over the detail strings keeps only the
        // alphabetically greatest text when several lines are excluded.
        RunAmountUpdate(azure, @"
            WITH revgrp AS (
                SELECT DISTINCT a.number
                FROM dim_accounts a
                JOIN bridge_account_group_accounts bg ON bg.account_id = a.account_id
                JOIN dim_account_groups g ON g.group_id = bg.group_id
                WHERE g.system_name IN ('Revenue', 'HourlyWork', 'Rental')
            ),
            -- R1: sales accounts (a profit-and-loss account the categories use as sales/used-sales account) ACTUALLY
            -- posted on the voucher, but OUTSIDE the sales group
            -- (at most 30 accounts per voucher and NVARCHAR(MAX) cast, so STRING_AGG never hits the 8000-byte limit)
            misbooked AS (
                SELECT k, LEFT(STRING_AGG(CAST(number AS NVARCHAR(MAX)), ', ') WITHIN GROUP (ORDER BY number), 300) AS accts
                FROM (
                    SELECT k, number, ROW_NUMBER() OVER (PARTITION BY k ORDER BY number) AS rn
                    FROM (
                        SELECT DISTINCT fe.key_accounting_appendix AS k, a.number
                        FROM fact_financial_entries fe
                        JOIN dim_accounts a ON a.account_id = fe.account_id
                        WHERE fe.key_accounting_appendix IS NOT NULL
                          AND a.account_kind = 'ProfitAndLoss'
                          AND EXISTS (SELECT 1 FROM dim_product_category_ou c
                                      WHERE a.number IN (c.sales_account, c.used_sales_account))
                          AND a.number NOT IN (SELECT number FROM revgrp)
                    ) d0
                ) d
                WHERE d.rn <= 30
                GROUP BY k
            ),
            -- R2: at least one line on the voucher does NOT count as revenue — its action code (forkode) says so,
            -- or it has no action code and the product is set up that way (same rule as fact_realized_revenue_lines)
            prodflags AS (
                SELECT dal.key_accounting_appendix AS k,
                    MAX(CASE WHEN COALESCE(se.include_in_revenue_override, p.included_in_revenue) = 0 THEN 1 ELSE 0 END) AS has_excluded_product,
                    MAX(CASE WHEN se.include_in_revenue_override = 0 THEN 1 ELSE 0 END) AS has_excluded_action_code,
                    MAX(CASE WHEN se.include_in_revenue_override = 0
                             THEN N'Linjen med produktet ''' + COALESCE(p.display_name, N'?')
                                + N''' har en forkode, der er sat op til IKKE at indgå i omsætning'
                             WHEN se.include_in_revenue_override IS NULL AND p.included_in_revenue = 0
                             THEN N'Vare ''' + COALESCE(p.display_name, N'?') + N''' i kategori ''' + COALESCE(pc.display_name, N'?')
                                + N''' er sat op til IKKE at indgå i omsætning'
                             END) AS excluded_detail
                FROM dim_appendix_link dal
                JOIN fact_stock_entries se ON se.key_stock_appendix = dal.key_stock_appendix
                LEFT JOIN dim_products p ON p.product_id = se.product_id
                LEFT JOIN dim_product_categories pc ON pc.id = p.category_id
                WHERE dal.key_accounting_appendix IS NOT NULL
                GROUP BY dal.key_accounting_appendix
            )
            UPDATE r SET
            comment = CASE
                WHEN mb.accts IS NOT NULL        THEN N'Salgskonto udenfor salgsgruppen'
                WHEN pf.has_excluded_action_code = 1 THEN N'Forkode ikke medtaget i omsætning'
                WHEN pf.has_excluded_product = 1 THEN N'Produkt ikke medtaget i omsætning'
                WHEN r.sales_revenue = 0 AND ABS(r.booked_revenue) >= 2 THEN N'Manuel/ikke-produkt-postering'
                ELSE NULL
            END,
            comment_detail = CASE
                WHEN mb.accts IS NOT NULL        THEN N'Salg bogført på konto ' + mb.accts + N' som ikke er i salgsgruppen'
                WHEN pf.has_excluded_product = 1 THEN pf.excluded_detail
                WHEN r.sales_revenue = 0 AND ABS(r.booked_revenue) >= 2 THEN N'Bogført omsætning uden matchende salgslinje — manuel finanspostering direkte på en salgskonto (ingen vare/lagerbilag bag)'
                ELSE NULL
            END
            FROM dim_revenue_appendix r
            LEFT JOIN misbooked mb ON mb.k = r.key_accounting_appendix
            LEFT JOIN prodflags pf ON pf.k = r.key_accounting_appendix;");

        // Up to 12 comma-separated stock appendix numbers + a count of how many there are in total.
        // (at most 12 numbers per voucher and NVARCHAR(MAX) cast, so STRING_AGG never hits the 8000-byte limit)
        RunAmountUpdate(azure, @"
            UPDATE r SET stock_appendix_numbers = agg.nums
            FROM dim_revenue_appendix r
            JOIN (
                SELECT k,
                       LEFT(STRING_AGG(CAST(n AS NVARCHAR(MAX)), ', ') WITHIN GROUP (ORDER BY n), 150)
                         + CASE WHEN MAX(total) > 12 THEN N' (+' + CAST(MAX(total) - 12 AS NVARCHAR(10)) + N' flere)' ELSE N'' END AS nums
                FROM (
                    SELECT k, n,
                           ROW_NUMBER() OVER (PARTITION BY k ORDER BY n) AS rn,
                           COUNT(*) OVER (PARTITION BY k) AS total
                    FROM (
                        SELECT DISTINCT dal.key_accounting_appendix AS k, dal.stock_appendix_no AS n
                        FROM dim_appendix_link dal
                        WHERE dal.key_accounting_appendix IS NOT NULL
                    ) d0
                ) d
                WHERE d.rn <= 12
                GROUP BY k
            ) agg ON agg.k = r.key_accounting_appendix;");
    }

    /// <summary>
    /// Stock↔accounting appendix reconciliation: each stock appendix row is one stock VOUCHER
    /// (lagerbilag). We populate stock_amount (voucher stock value) and accounting_amount (net over the
    /// linked accounting bilag, stock group only) so BI can filter/sort the gap, and a comment explaining
    /// the likely cause of a difference. The delta is owned in PowerBI (stock_amount - accounting_amount).
    /// </summary>
    private void FillReconciliationAmounts()
    {
        Log("Filling appendix reconciliation amounts (stock value vs booked)...");

        // Each statement below updates every dim_appendix_link row through a LEFT JOIN, so a link
        // with no stock entries or no Inventory-group postings gets NULL rather than keeping an
        // earlier value. Stock value adds count times cost_price per entry, for example 3 × 12.50
        // = 37.50, but takes cost_amount as is for negative ids. The booked amount is not negated,
        // unlike booked revenue. In flags, MAX turns per-entry conditions into "any entry on the
        // appendix".
        using var azure = OpenAzureSql();

        // Stock value per stock appendix — rows with a negative id carry the value as cost_amount
        RunAmountUpdate(azure, @"
            UPDATE l SET l.stock_amount = s.amt
            FROM dim_appendix_link l
            LEFT JOIN (
                SELECT key_stock_appendix,
                       SUM(CASE WHEN id < 0 THEN cost_amount ELSE [count] * cost_price END) AS amt
                FROM fact_stock_entries
                GROUP BY key_stock_appendix
            ) s ON s.key_stock_appendix = l.key_stock_appendix;");

        // Booked amount over the accounting bilag on those numbers, scoped to the stock-accounting group (Inventory).
        RunAmountUpdate(azure, @"
            UPDATE l SET l.accounting_amount = a.amt
            FROM dim_appendix_link l
            LEFT JOIN (
                SELECT fe.key_accounting_appendix, SUM(fe.amount) AS amt
                FROM fact_financial_entries fe
                WHERE fe.account_id IN (
                    SELECT bg.account_id
                    FROM bridge_account_group_accounts bg
                    JOIN dim_account_groups g ON g.group_id = bg.group_id
                    WHERE g.system_name = 'Inventory'
                )
                GROUP BY fe.key_accounting_appendix
            ) a ON a.key_accounting_appendix = l.key_accounting_appendix;");

        // Comment — WHY a stock appendix's stock value differs from its booked amount.
        // One best-fit value per stock appendix: setup rules first, then missing links, then entry facts.
        RunAmountUpdate(azure, @"
            WITH invgrp AS (
                SELECT DISTINCT a.number
                FROM dim_accounts a
                JOIN bridge_account_group_accounts bg ON bg.account_id = a.account_id
                JOIN dim_account_groups g ON g.group_id = bg.group_id
                WHERE g.system_name = 'Inventory'
            ),
            -- #3: stock accounts (an account the categories use as addition/subtraction stock account, and no category as
            -- cost of sales) ACTUALLY posted on the linked accounting voucher, but OUTSIDE the stock group
            -- (at most 30 accounts per voucher and NVARCHAR(MAX) cast, so STRING_AGG never hits the 8000-byte limit)
            mis_stock AS (
                SELECT k, LEFT(STRING_AGG(CAST(number AS NVARCHAR(MAX)), ', ') WITHIN GROUP (ORDER BY number), 300) AS accts
                FROM (
                    SELECT k, number, ROW_NUMBER() OVER (PARTITION BY k ORDER BY number) AS rn
                    FROM (
                        SELECT DISTINCT fe.key_accounting_appendix AS k, a.number
                        FROM fact_financial_entries fe
                        JOIN dim_accounts a ON a.account_id = fe.account_id
                        WHERE fe.key_accounting_appendix IS NOT NULL
                          AND EXISTS (SELECT 1 FROM dim_product_category_ou c
                                      WHERE a.number IN (c.addition_stock_account, c.subtraction_stock_account))
                          AND NOT EXISTS (SELECT 1 FROM dim_product_category_ou c
                                          WHERE c.cost_of_sales_account = a.number)
                          AND a.number NOT IN (SELECT number FROM invgrp)
                    ) d0
                ) d
                WHERE d.rn <= 30
                GROUP BY k
            ),
            -- The category setup is looked up on the STOCK ENTRY'S OWN DEPARTMENT (dim_product_category_ou),
            -- not on the category alone. The setup is per department in Misavia, so dim_product_categories'
            -- representative value would claim e.g. 'does not generate cost-of-goods' in departments where
            -- cost-of-goods is enabled — a reason text pointing at something that does not apply there.
            -- If no setup exists for the department, the rule does NOT trigger (no coverage = no claim).
            flags AS (
                SELECT
                    se.key_stock_appendix,
                    MAX(CASE WHEN p.kind = 4 AND cfg.addition_stock_account IS NOT NULL THEN 1 ELSE 0 END) AS service_on_stock,
                    MAX(CASE WHEN cfg.is_auto_book_stock_allowed = 0 THEN 1 ELSE 0 END) AS no_autobook,
                    -- Category's stock-subtraction (afgang) account equals its cost-of-sales (vareforbrug) account:
                    -- the stock-out then books a debit and a credit to the SAME account, which net to zero, so the
                    -- stock decrease is never reflected in the booked amount -> lager exceeds bogfoert by that cost.
                    MAX(CASE WHEN cfg.subtraction_stock_account IS NOT NULL AND cfg.subtraction_stock_account = cfg.cost_of_sales_account THEN 1 ELSE 0 END) AS afgang_eq_vareforbrug,
                    MAX(CASE WHEN se.kind = 3 THEN 1 ELSE 0 END) AS has_kind3,
                    MAX(CASE WHEN se.financial_date IS NOT NULL THEN 1 ELSE 0 END) AS any_financial_date,
                    -- detail without pointing out a specific (possibly non-posted) account — describes the setup.
                    -- The department is named, so it is possible to see WHERE the setup applies.
                    MAX(CASE WHEN p.kind = 4 AND cfg.addition_stock_account IS NOT NULL
                             THEN N'Ydelsesvare ''' + COALESCE(p.display_name, N'?') + N''' i kategori ''' + COALESCE(pc.display_name, N'?')
                                + N''' er sat op til at ramme en lagerkonto i ' + COALESCE(ou.display_name, N'afdelingen')
                             END) AS service_detail,
                    MAX(CASE WHEN cfg.is_auto_book_stock_allowed = 0
                             THEN N'Kategori ''' + COALESCE(pc.display_name, N'?') + N''' danner ikke vareforbrug i '
                                + COALESCE(ou.display_name, N'afdelingen') + N' (auto-bogføring slået fra)'
                             END) AS no_autobook_detail,
                    MAX(CASE WHEN cfg.subtraction_stock_account IS NOT NULL AND cfg.subtraction_stock_account = cfg.cost_of_sales_account
                             THEN N'Kategori ''' + COALESCE(pc.display_name, N'?') + N''' har samme konto (' + CAST(cfg.subtraction_stock_account AS NVARCHAR(20))
                                + N') til lager-afgang og vareforbrug i ' + COALESCE(ou.display_name, N'afdelingen')
                                + N' — de to posteringer ophæver hinanden, så lager-nedgangen ikke bliver bogført'
                             END) AS afgang_eq_detail
                FROM fact_stock_entries se
                LEFT JOIN dim_products p ON p.product_id = se.product_id
                LEFT JOIN dim_product_categories pc ON pc.id = p.category_id
                LEFT JOIN dim_product_category_ou cfg ON cfg.category_id = p.category_id AND cfg.ou_id = se.ou_id
                LEFT JOIN dim_org_units ou ON ou.ou_id = se.ou_id
                GROUP BY se.key_stock_appendix
            )
            UPDATE l
            SET comment = CASE
                WHEN ms.accts IS NOT NULL     THEN N'Lagerkonto udenfor lagergruppen'
                WHEN f.afgang_eq_vareforbrug = 1 THEN N'Lager-afgang og vareforbrug på samme konto'
                WHEN f.service_on_stock = 1   THEN N'Ydelsesvare på lagerkonto'
                WHEN f.no_autobook = 1        THEN N'Kategori danner ikke vareforbrug'
                WHEN l.accounting_appendix_number IS NULL AND l.source_type = 'PosSale'
                                              THEN N'Kassebilag ikke opgjort'
                WHEN l.accounting_appendix_number IS NULL
                     AND (l.source_type IS NULL
                          OR l.source_type NOT IN ('Invoice','SalesOrder','PurchaseInvoice','PurchaseDelivery','PosSale'))
                                              THEN N'Manuel/intern postering'
                WHEN f.any_financial_date = 0 THEN N'Afventer Afstem (ingen finansdato)'
                WHEN f.has_kind3 = 1          THEN N'Historisk kostpris-omvurdering'
                ELSE NULL
            END,
            comment_detail = CASE
                WHEN ms.accts IS NOT NULL     THEN N'Lager bogført på konto ' + ms.accts + N' som ikke er i lagergruppen'
                WHEN f.afgang_eq_vareforbrug = 1 THEN f.afgang_eq_detail
                WHEN f.service_on_stock = 1   THEN f.service_detail
                WHEN f.no_autobook = 1        THEN f.no_autobook_detail
                WHEN l.accounting_appendix_number IS NULL AND l.source_type = 'PosSale'
                                              THEN N'Kassesalget er endnu ikke opgjort i en afstemning — vareforbruget bogføres først ved opgørelsen'
                WHEN l.accounting_appendix_number IS NULL
                     AND (l.source_type IS NULL
                          OR l.source_type NOT IN ('Invoice','SalesOrder','PurchaseInvoice','PurchaseDelivery','PosSale'))
                                              THEN N'Lagerbilag uden kobling til salg/køb (kilde: ' + COALESCE(l.source_type, N'ingen') + N') — typisk manuel/intern lagerregulering'
                WHEN f.any_financial_date = 0 THEN N'Lagerbilaget mangler finansdato — kør Afstem for at bogføre det til finans'
                WHEN f.has_kind3 = 1          THEN N'Historisk kostpris-omvurdering (Kind=3, udgået funktion) — lagerværdi ændret uden modsvarende finanspostering'
                ELSE NULL
            END
            FROM dim_appendix_link l
            LEFT JOIN mis_stock ms ON ms.k = l.key_accounting_appendix
            LEFT JOIN flags f ON f.key_stock_appendix = l.key_stock_appendix;");
    }

    /// <summary>
    /// Runs one statement on the caller's open connection with a 600-second timeout, long enough
    /// for whole-table updates; the affected-row count is discarded.
    /// </summary>
    private static void RunAmountUpdate(SqlConnection azure, string sql)
    {
        using var cmd = new SqlCommand(sql, azure);
        cmd.CommandTimeout = 600;
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Loads every qualifying id first, then truncates and refills the target batch by batch. The
    /// source connection is opened per batch and disposed before the bulk append, so only the
    /// target connection stays open across the loop.
    /// </summary>
    private int FullSync()
    {
        Log("Building stock-to-accounting appendix bridge (full)...");

        var ids = LoadAllAppendixIds(Ous);
        Log($"  {ids.Count:N0} appendixes to rebuild (batched projection)...");

        using var azure = OpenAzureSql();
        // Truncating before the first batch means rows are appended rather than matched, and the
        // total appended is the result.
        Execute(azure, "TRUNCATE TABLE dim_appendix_link");

        var total = 0;
        for (var i = 0; i < ids.Count; i += BatchSize)
        {
            // On the last pass GetRange takes only the remaining ids, for example 500 of 4,500
            // when i is 4,000.
            var batch = ids.GetRange(i, Math.Min(BatchSize, ids.Count - i));
            // A fresh DataTable per batch keeps at most one batch of rows in memory.
            var staging = BuildSchema();

            using (var misavia = OpenSapera())
            {
                // The ids are integers read from the source, joined into an IN list that restricts
                // the projection to this batch.
                var sql = BuildProjectionSql("AND sa.Id IN (" + string.Join(",", batch) + ")");
                using var cmd = new SqlCommand(sql, misavia);
                cmd.CommandTimeout = 600;
                using var reader = cmd.ExecuteReader();
                while (reader.Read()) ReadRow(reader, staging);
            }

            // BulkAppend's returned count is added to the running total that is logged after each
            // batch.
            total += BulkAppend(azure, staging, "dim_appendix_link");
            Log($"    appendix links: {total:N0} rows...");
        }

        Log($"Wrote {total:N0} appendix links.");
        return total;
    }

    /// <summary>
    /// Selects every stock appendix with at least one stock entry in an accessible organisational
    /// unit, created on or after the cutoff when one is set; BuildProjectionSql repeats the same
    /// EXISTS filter.
    /// </summary>
    private List<int> LoadAllAppendixIds(string ous)
    {
        var sql = $@"
            SELECT sa.Id
            FROM {T("Inventory", "StockAppendixes")} sa
            WHERE EXISTS (
                SELECT 1 FROM {T("Inventory", "StockEntries")} se
                WHERE se.Appendix_Id = sa.Id AND se.OrganizationalUnitId IN ({ous}) {CutoffClause("se.CreatedAt")})";

        var ids = new List<int>();
        using var misavia = OpenSapera();
        using var cmd = new SqlCommand(sql, misavia);
        cmd.CommandTimeout = 600;
        using var reader = cmd.ExecuteReader();
        while (reader.Read()) ids.Add(reader.GetInt32(0));
        return ids;
    }

    private int DeltaSync(DateTimeOffset lastSync, string ous)
    {
        Log($"Updating stock-to-accounting appendix bridge (changed since {lastSync:yyyy-MM-dd HH:mm})...");

        // An empty result returns 0 without opening the target, but Sync still runs both
        // reconciliation steps afterwards.
        var ids = LoadAffectedAppendixIds(lastSync, ous);
        if (ids.Count == 0)
        {
            Log("  No appendix links changed since last sync.");
            return 0;
        }

        Log($"  {ids.Count:N0} appendixes changed — re-projecting and upserting...");

        using var azure = OpenAzureSql();
        var total = 0;
        for (var i = 0; i < ids.Count; i += BatchSize)
        {
            var batch = ids.GetRange(i, Math.Min(BatchSize, ids.Count - i));
            var staging = BuildSchema();

            using (var misavia = OpenSapera())
            {
                // Ids that come only from the source-document branches of LoadAffectedAppendixIds
                // are not OU-filtered there; the EXISTS clause in the projection drops those
                // outside the accessible units, so they produce no rows.
                var sql = BuildProjectionSql("AND sa.Id IN (" + string.Join(",", batch) + ")");
                using var cmd = new SqlCommand(sql, misavia);
                cmd.CommandTimeout = 600;
                using var reader = cmd.ExecuteReader();
                while (reader.Read()) ReadRow(reader, staging);
            }

            // Rows are matched on the pair of stock_metadata_record_id and stock_appendix_no,
            // which ReadRow fills from columns 1 and 0.
            total += BulkUpsertComposite(azure, staging, "dim_appendix_link",
                new[] { "stock_metadata_record_id", "stock_appendix_no" });
        }

        Log($"Upserted {total:N0} appendix links.");
        return total;
    }

    private List<int> LoadAffectedAppendixIds(DateTimeOffset lastSync, string ous)
    {
        var sql = $@"
            SELECT se.Appendix_Id AS Id
            FROM {T("Inventory", "StockEntries")} se
            WHERE se.UpdatedAt >= @lastSync AND se.Appendix_Id IS NOT NULL AND se.OrganizationalUnitId IN ({ous}) {CutoffClause("se.CreatedAt")}
            UNION
            SELECT src.Id
            FROM {T("Inventory", "StockAppendixSources")} src
            WHERE src.CreatedInfo_ModifiedAt >= @lastSync
            UNION
            SELECT src.Id
            FROM {T("Inventory", "StockAppendixSources")} src
            INNER JOIN {T("Financial", "Invoices")} i ON i.Id = src.SourceId
            WHERE src.SourceType = 'Invoice' AND i.UpdatedInfo_ModifiedAt >= @lastSync
            UNION
            SELECT src.Id
            FROM {T("Inventory", "StockAppendixSources")} src
            INNER JOIN {T("Financial", "InvoiceItems")} ii ON ii.SalesOrderItemReference_SalesOrderId = src.SourceId
            INNER JOIN {T("Financial", "Invoices")} i ON i.Id = ii.InvoiceId
            WHERE src.SourceType = 'SalesOrder' AND i.UpdatedInfo_ModifiedAt >= @lastSync
            UNION
            SELECT src.Id
            FROM {T("Inventory", "StockAppendixSources")} src
            INNER JOIN {T("Financial", "PurchaseInvoices")} pi ON pi.Id = src.SourceId
            WHERE src.SourceType = 'PurchaseInvoice' AND pi.UpdatedInfo_ModifiedAt >= @lastSync
            UNION
            SELECT src.Id
            FROM {T("Inventory", "StockAppendixSources")} src
            INNER JOIN {T("Financial", "PurchaseInvoiceItems")} pii ON pii.PurchaseDeliveryItemReference_PurchaseDeliveryId = src.SourceId
            INNER JOIN {T("Financial", "PurchaseInvoices")} pi ON pi.Id = pii.PurchaseInvoiceId
            WHERE src.SourceType = 'PurchaseDelivery' AND pi.UpdatedInfo_ModifiedAt >= @lastSync
            UNION
            SELECT src.Id
            FROM {T("Inventory", "StockAppendixSources")} src
            INNER JOIN {T("PoS", "SettlementSales")} ss ON ss.Sale_Id = src.SourceId
            INNER JOIN {T("PoS", "Settlements")} st ON st.Id = ss.Settlement_Id
            WHERE src.SourceType = 'PosSale' AND st.UpdatedInfo_ModifiedAt >= @lastSync";

        var ids = new List<int>();
        using var misavia = OpenSapera();
        using var cmd = new SqlCommand(sql, misavia);
        cmd.CommandTimeout = 600;
        // Sent as a typed DateTimeOffset parameter and compared with every modified-at column in
        // the query.
        cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = lastSync;
        using var reader = cmd.ExecuteReader();
        while (reader.Read()) ids.Add(reader.GetInt32(0));
        return ids;
    }

    private bool IsTargetEmpty()
    {
        using var azure = OpenAzureSql();
        // EXISTS stops at the first row, so the check stays cheap on a full table; the CASE yields
        // an int 1 or 0, which the cast below relies on.
        using var cmd = new SqlCommand("SELECT CASE WHEN EXISTS (SELECT 1 FROM dim_appendix_link) THEN 1 ELSE 0 END", azure);
        return (int)cmd.ExecuteScalar() == 0;
    }

    /// <summary>
    /// Column positions follow the SELECT order in BuildProjectionSql and the column order in
    /// BuildSchema, so all three must change together. Columns 0 and 1 are read without a null
    /// check; the metadata record id is coalesced to 0 in the SQL.
    /// </summary>
    private static void ReadRow(SqlDataReader reader, DataTable staging)
    {
        staging.Rows.Add(
            reader.GetInt32(0),
            reader.GetInt32(1),
            reader.IsDBNull(2) ? DBNull.Value : reader.GetInt32(2),
            reader.IsDBNull(3) ? DBNull.Value : reader.GetInt32(3),
            reader.IsDBNull(4) ? DBNull.Value : reader.GetString(4),
            reader.IsDBNull(5) ? DBNull.Value : reader.GetInt32(5),
            reader.IsDBNull(6) ? DBNull.Value : reader.GetString(6)
        );
    }

    /// <summary>
    /// Holds only the columns the projection fills; stock_amount, accounting_amount and the comment
    /// columns are not part of it and are set later by FillReconciliationAmounts.
    /// </summary>
    private static DataTable BuildSchema()
    {
        return new DataTable { Columns = {
            { "stock_appendix_no", typeof(int) },
            { "stock_metadata_record_id", typeof(int) },
            { "accounting_appendix_number", typeof(int) },
            { "accounting_metadata_record_id", typeof(int) },
            { "source_type", typeof(string) },
            { "source_id", typeof(int) },
            { "source_identifier", typeof(string) }
        }};
    }

    /// <summary>
    /// Projects one row per stock appendix with its source document and accounting number. Each
    /// OUTER APPLY is gated on src.SourceType, so only the one matching the type can return rows,
    /// and the COALESCE takes its number. Appendixes with no source row keep a NULL accounting
    /// number. Several invoices or settlements can match a sales order, purchase delivery or PoS
    /// sale; TOP 1 ORDER BY DESC keeps the highest number, for example 1057 over 1041.
    /// </summary>
    private string BuildProjectionSql(string whereExtra)
    {
        return $@"
            SELECT
                sa.AppendixNo,
                COALESCE(sa.MetadataRecordId, 0) AS StockMetadataRecordId,
                COALESCE(invMap.AccNo, soMap.AccNo, piMap.AccNo, pdMap.AccNo, posMap.AccNo) AS AccountingAppendixNumber,
                ouMeta.MetadataRecordId AS AccountingMetadataRecordId,
                src.SourceType,
                src.SourceId,
                src.SourceIdentifier
            FROM {T("Inventory", "StockAppendixes")} sa
            LEFT JOIN {T("Inventory", "StockAppendixSources")} src ON src.Id = sa.Id
            OUTER APPLY (
                SELECT i.AccountingAppendixNumber AS AccNo, i.OrganizationalUnitId AS OuId
                FROM {T("Financial", "Invoices")} i
                WHERE src.SourceType = 'Invoice' AND i.Id = src.SourceId
            ) invMap
            OUTER APPLY (
                SELECT TOP 1 i.AccountingAppendixNumber AS AccNo, i.OrganizationalUnitId AS OuId
                FROM {T("Financial", "InvoiceItems")} ii
                INNER JOIN {T("Financial", "Invoices")} i ON i.Id = ii.InvoiceId
                WHERE src.SourceType = 'SalesOrder' AND ii.SalesOrderItemReference_SalesOrderId = src.SourceId
                ORDER BY i.AccountingAppendixNumber DESC
            ) soMap
            OUTER APPLY (
                SELECT pi.AccountingAppendixNumber AS AccNo, pi.OrganizationalUnitId AS OuId
                FROM {T("Financial", "PurchaseInvoices")} pi
                WHERE src.SourceType = 'PurchaseInvoice' AND pi.Id = src.SourceId
            ) piMap
            OUTER APPLY (
                SELECT TOP 1 pi.AccountingAppendixNumber AS AccNo, pi.OrganizationalUnitId AS OuId
                FROM {T("Financial", "PurchaseInvoiceItems")} pii
                INNER JOIN {T("Financial", "PurchaseInvoices")} pi ON pi.Id = pii.PurchaseInvoiceId
                WHERE src.SourceType = 'PurchaseDelivery' AND pii.PurchaseDeliveryItemReference_PurchaseDeliveryId = src.SourceId
                ORDER BY pi.AccountingAppendixNumber DESC
            ) pdMap
            OUTER APPLY (
                SELECT TOP 1 st.AccountingAppendixNumber AS AccNo, st.OrganizationalUnitId AS OuId
                FROM {T("PoS", "SettlementSales")} ss
                INNER JOIN {T("PoS", "Settlements")} st ON st.Id = ss.Settlement_Id
                WHERE src.SourceType = 'PosSale' AND ss.Sale_Id = src.SourceId
                ORDER BY st.AccountingAppendixNumber DESC
            ) posMap
            OUTER APPLY (
                -- OU → accounting metadata record (regnskab), 1:1. Resolves the accounting
                -- metadata record from the source document's OU so the accounting appendix
                -- number can be scoped per regnskab (numbers collide across regnskaber).
                SELECT m.MetadataRecordId
                FROM {T("Accounting", "OrganizationalUnitMetadataRecordView")} m
                WHERE m.OrganizationalUnitId = COALESCE(invMap.OuId, soMap.OuId, piMap.OuId, pdMap.OuId, posMap.OuId)
            ) ouMeta
            WHERE EXISTS (
                SELECT 1 FROM {T("Inventory", "StockEntries")} se
                WHERE se.Appendix_Id = sa.Id
                  AND se.OrganizationalUnitId IN ({Ous})
                  {CutoffClause("se.CreatedAt")}
            )
            {whereExtra}";
    }

    /// <summary>
    /// Returns an empty string when no cutoff is set; otherwise it returns an AND clause comparing
    /// the column with the cutoff formatted as yyyy-MM-dd, which callers append inside an existing
    /// WHERE.
    /// </summary>
    private string CutoffClause(string dateCol)
    {
        if (Ctx.CutoffDate == null) return "";
        return $"AND {dateCol} >= '{Ctx.CutoffDate.Value:yyyy-MM-dd}'";
    }

    /// <summary>
    /// Comma-separated accessible OU ids for the IN lists, rebuilt from the context on each access.
    /// </summary>
    private string Ous => string.Join(",", Ctx.AccessibleOuIds);
}
