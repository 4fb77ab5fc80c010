/*
 * Ranks report dates by the gap between finance and stock, and lists the stock or financial
 * entries posted on one appendix number. It also supplies helpers that count settings,
 * requisitions and blocked cost-price adjustments, each of which turns a failed call or an
 * exception into a neutral default. A per-location breakdown compares cost-price value with a FIFO
 * value computed from movement chronology. The service calls resolve their clients through
 * `_modelController`, and the two appendix lookups run their paging inside a token scope taken
 * from its active session.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Reports.Web.ServiceClients;
using Qualara.SyncTool.Ai;
using Qualara.SyncTool.DataProviders;

namespace Qualara.SyncTool.Ai.StockValue;

// To operationer:
//  1. AnalyzeDailyStockAccountingDiff — "regnskabet passer ikke sammen med lageret":
//     læs rapporten SALDO1-8-regnk-lager-daglig (diff per dato: C = Ændring,
//     ikke-match-finansbilag med beløb, ikke-match-lagerbilag) og rangér datoerne med den
//     største differens.
//  2. GetStockAppendix — list alle lagerbevægelser på et konkret bilag med deres
//     prisgrundlag (pris × antal = værdi) og kilde/dato.

public sealed partial class StockValueAnalysis
{
    /// <summary>
    /// Læser SALDO1-8-regnk-lager-daglig (diff per dato) fra kilden og rangerer
    /// datoerne med det største finans/lager-gab → giver specifikke Dato+Bilag der kan
    /// gåes ind i.
    /// </summary>
    public DailyStockAccountingDiffResult AnalyzeDailyStockAccountingDiff(
        string filePath,
        string dateColumn,
        string changeColumn,
        string notMatchFinansColumn,
        string notMatchLagerColumn,
        int lookbackDays,
        int topN,
        decimal trivialityKr,
        string characterSet)
    {
        // A blank column name falls back to the report's default Danish header. Only the date and
        // change columns are required further down.
        dateColumn = string.IsNullOrWhiteSpace(dateColumn) ? "Dato" : dateColumn;
        changeColumn = string.IsNullOrWhiteSpace(changeColumn) ? "(C) Ændring" : changeColumn;
        notMatchFinansColumn = string.IsNullOrWhiteSpace(notMatchFinansColumn) ? "Ikke match - finansbilag" : notMatchFinansColumn;
        notMatchLagerColumn = string.IsNullOrWhiteSpace(notMatchLagerColumn) ? "Ikke match - lagerbilag" : notMatchLagerColumn;
        // Non-positive inputs get defaults of 100 days, 20 rows and 2 kr. topN is also capped, so
        // 0 becomes 20 and 500 becomes 200.
        if (lookbackDays <= 0) lookbackDays = 100;
        int top = topN <= 0 ? 20 : Math.Min(topN, 200);
        if (trivialityKr <= 0) trivialityKr = 2m;

        // Any exception, including a missing column or an unreadable file, comes back as the
        // result's error message instead of propagating.
        try
        {
            using var source = OpenSource(filePath, characterSet);
            IReadOnlyList<string> columns = source.GetColumns();
            int dateIdx = IndexOf(columns, dateColumn);
            int changeIdx = IndexOf(columns, changeColumn);
            if (dateIdx < 0)
                throw new InvalidOperationException($"Column '{dateColumn}' not found. Columns: {string.Join(", ", columns)}");
            if (changeIdx < 0)
                throw new InvalidOperationException($"Column '{changeColumn}' not found. Columns: {string.Join(", ", columns)}");
            // The two not-match columns are optional. An index of -1 makes every row's raw text
            // null, which yields empty bilag lists.
            int finansIdx = IndexOf(columns, notMatchFinansColumn);
            int lagerIdx = IndexOf(columns, notMatchLagerColumn);

            var all = new List<DailyStockAccountingDiff>();
            foreach (System.Data.IDataRecord row in source.StreamRows())
            {
                // Rows without a parseable date, such as totals or headers, are skipped. An
                // unparseable change value counts as 0 kr, so the triviality filter removes that
                // row later.
                if (row.IsDBNull(dateIdx) || !TryParseReportDate(row.GetString(dateIdx), out DateTime date)) continue;
                decimal change = 0m;
                if (!row.IsDBNull(changeIdx) && TryParseDecimal(row.GetString(changeIdx), out decimal ch)) change = ch;
                string finansRaw = finansIdx >= 0 && !row.IsDBNull(finansIdx) ? row.GetString(finansIdx) : null;
                string lagerRaw = lagerIdx >= 0 && !row.IsDBNull(lagerIdx) ? row.GetString(lagerIdx) : null;
                all.Add(new DailyStockAccountingDiff(date, change, ParseBilagList(finansRaw), ParseBilagList(lagerRaw)));
            }

            // An empty report returns zero counts, null window bounds and an explanatory message
            // rather than an error.
            if (all.Count == 0)
                return new DailyStockAccountingDiffResult(0, 0, lookbackDays, trivialityKr, null, null,
                    Array.Empty<DailyStockAccountingDiff>(), "Rapporten indeholdt ingen datorækker.", null);

            // The window is anchored on the newest date in the report, not on today. With a newest
            // date of 2025-07-01 and 100 days, from is 2025-03-23, and that exact date is excluded
            // because the lower bound is strict.
            DateTime to = all.Max(d => d.Date);
            DateTime from = to.AddDays(-lookbackDays);
            // The threshold applies to the absolute change, so -487 kr and +487 kr both pass a 2
            // kr limit and rank equally below.
            var windowed = all.Where(d => d.Date > from && d.Date <= to && Math.Abs(d.ChangeC) >= trivialityKr)
                .ToList();
            // Store differencer først, dato til sidst som tie-break.
            var top_ = windowed
                .OrderByDescending(d => Math.Abs(d.ChangeC))
                .ThenByDescending(d => d.Date)
                .Take(top)
                .ToList();

            // The result reports how many rows were parsed and how many fell inside the window, so
            // the caller can see how much the filters removed.
            return new DailyStockAccountingDiffResult(all.Count, windowed.Count, lookbackDays, trivialityKr,
                from, to, top_, null, null);
        }
        catch (Exception ex)
        {
            return new DailyStockAccountingDiffResult(0, 0, lookbackDays, trivialityKr, null, null,
                Array.Empty<DailyStockAccountingDiff>(), null, ex.Message);
        }
    }

    /// <summary>
    /// Læser datoen i rapportens format: "dd-mm-yy" (fx "01-07-25"), "dd-mm-yyyy" eller ISO.
    /// </summary>
    private static bool TryParseReportDate(string raw, out DateTime date)
    {
        // On failure the out value stays DateTime.MinValue.
        date = default;
        if (string.IsNullOrWhiteSpace(raw)) return false;
        string s = raw.Trim();
        // Exact day-first formats are tried first, so "01-07-25" reads as 1 July 2025. Only if all
        // of them fail does it fall back to Danish and then invariant general parsing.
        string[] formats = { "dd-MM-yy", "dd-MM-yyyy", "yyyy-MM-dd", "d-M-yy", "d-M-yyyy" };
        return DateTime.TryParseExact(s, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
               || DateTime.TryParse(s, CultureInfo.GetCultureInfo("da-DK"), DateTimeStyles.None, out date)
               || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
    }

    /// <summary>
    /// Plukker "bilagsnr (beløb)"-par ud af regnskabsrapportens tekst. Står der "->",
    /// læses kun delen efter pilen.
    /// Eksempler: "170771 (-487,00)", "171887(171)", "191103 (-110,00)".
    /// </summary>
    private static IReadOnlyList<NotMatchBilag> ParseBilagList(string raw)
    {
        if (string.IsNullOrWhiteSpace(raw)) return Array.Empty<NotMatchBilag>();
        string s = raw;
        // Only the first arrow counts. For "170771 (-487,00) -> 191103 (-110,00)" only the 191103
        // pair is returned.
        int arrow = s.IndexOf("->", StringComparison.Ordinal);
        if (arrow >= 0) s = s.Substring(arrow + 2);
        var list = new List<NotMatchBilag>();
        // Each match is a run of digits followed by a parenthesised, optionally negative amount of
        // digits, dots and commas. "171887(171)" gives bilag 171887 with amount 171.
        foreach (Match m in Regex.Matches(s, @"(\d+)\s*\(\s*(-?[\d.,]+)\s*\)"))
        {
            // A pair is skipped without notice if its number overflows int or its amount fails
            // TryParseDecimal, so the list can be shorter than the regex matches.
            if (!int.TryParse(m.Groups[1].Value, out int bilag)) continue;
            if (!TryParseDecimal(m.Groups[2].Value, out decimal amount)) continue;
            list.Add(new NotMatchBilag(bilag, amount));
        }
        return list;
    }

    public StockAppendixResult GetStockAppendix(int appendixNumber)
    {
        try
        {
            // The token scope covers every page request and is disposed on return or exception.
            using var tokenScope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            var client = _modelController.Resolve<IStockEntryApiServiceClient>();
            var allEntries = new List<StockEntry>();
            int offset = 0;
            while (true)
            {
                var response = client.GetStockEntryPage(new GetStockEntryPageRequest
                {
                    AppendixNumber = Optional.New(new Range<int?>(appendixNumber, appendixNumber)),
                    Offset = offset,
                    Count = MovementsPageSize,
                });
                // A failed page discards the pages already fetched and reports only the error,
                // with a zero total.
                if (response.IsFailed)
                    return new StockAppendixResult(appendixNumber, false, 0m, Array.Empty<StockAppendixEntryLine>(),
                        null, response.Error?.ToString() ?? "unknown");
                var page = response.UnwrapValue().Entries ?? new List<StockEntry>();
                allEntries.AddRange(page);
                // The loop stops on a short page, meaning the last one, or once the current offset
                // is past MaxMovementsToScan. Because the check uses the offset before it
                // advances, one page beyond that limit can still be fetched.
                if (page.Count < MovementsPageSize || offset > MaxMovementsToScan) break;
                offset += page.Count;
            }

            // Each line's value is count × cost price, rounded to 2 decimals. The source type
            // comes from the external reference, or failing that from the appendix source, and a
            // missing product shows as "?".
            var rows = allEntries.Select(e => new StockAppendixEntryLine(
                e.Product?.Identifier ?? "?",
                e.ProductVariant?.Identifier,
                e.ProductInstance?.SerialNumber,
                e.ProductLocation?.DisplayName,
                e.Count,
                e.CostPrice,
                Math.Round(e.Count * e.CostPrice, 2),
                e.Kind.ToString(),
                e.ExternalReference?.SourceType ?? e.Appendix?.Source?.SourceType,
                e.StockDate.ToString("yyyy-MM-dd"),
                e.FinancialDate.HasValue,
                e.Description)).ToList();
            // This is true only for a non-empty appendix whose every entry is in the settlement
            // family. An empty appendix gives false.
            bool settlementOnly = allEntries.Count > 0 && allEntries.All(e => IsSettlementFamily(e.Kind));

            // The total adds the already rounded line values and rounds once more.
            return new StockAppendixResult(appendixNumber, settlementOnly,
                Math.Round(rows.Sum(l => l.Value), 2), rows, null, null);
        }
        catch (Exception ex)
        {
            return new StockAppendixResult(appendixNumber, false, 0m, Array.Empty<StockAppendixEntryLine>(), null, ex.Message);
        }
    }

    /// <summary>
    /// Pages through financial entries for one appendix number with the same stop rules and
    /// page-failure handling as GetStockAppendix.
    /// </summary>
    public AccountingAppendixResult GetAccountingAppendix(int appendixNumber)
    {
        try
        {
            using var tokenScope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            var client = _modelController.Resolve<IFinancialEntryApiServiceClient>();
            var pageEntries = new List<FinancialEntryPageEntry>();
            int offset = 0;
            while (true)
            {
                var response = client.GetFinancialEntryPage(new GetFinancialEntryPageRequest
                {
                    AppendixNumbers = Optional.NewList(appendixNumber),
                    Offset = offset,
                    Count = MovementsPageSize,
                });
                if (response.IsFailed)
                    return new AccountingAppendixResult(appendixNumber, 0m, Array.Empty<AccountingAppendixEntryLine>(),
                        null, response.Error?.ToString() ?? "unknown");
                var page = response.UnwrapValue().Entries ?? new List<FinancialEntryPageEntry>();
                pageEntries.AddRange(page);
                if (page.Count < MovementsPageSize || offset > MaxMovementsToScan) break;
                offset += page.Count;
            }

            // Page entries with a null Entry are dropped. The account number text is null when the
            // entry has no account.
            var rows = pageEntries.Select(pe => pe.Entry).Where(e => e != null)
                .Select(e => new AccountingAppendixEntryLine(
                    e.FinancialAccount?.Number.ToString(),
                    e.FinancialAccount?.DisplayName,
                    e.Amount,
                    e.ExternalReference?.SourceType,
                    e.Description,
                    e.FinancialDate.ToString("yyyy-MM-dd"),
                    e.ProductInstanceSerialNumber)).ToList();
            // The total is the sum of the signed amounts, so debits and credits on the same
            // appendix can cancel out.
            return new AccountingAppendixResult(appendixNumber, Math.Round(rows.Sum(l => l.Amount), 2), rows, null, null);
        }
        catch (Exception ex)
        {
            return new AccountingAppendixResult(appendixNumber, 0m, Array.Empty<AccountingAppendixEntryLine>(), null, ex.Message);
        }
    }

    /// <summary>
    /// Wraps an int as an integer-kind report parameter value.
    /// </summary>
    private static ReportParameterValue IntParam(string name, int value)
        => new() { Name = name, Value = new ParameterValue { ParameterKind = ReportParameterKind.Integer, IntValue = Optional.ToOptional(value) } };

    /// <summary>
    /// Wraps a string as a string-kind report parameter value.
    /// </summary>
    private static ReportParameterValue StringParam(string name, string value)
        => new() { Name = name, Value = new ParameterValue { ParameterKind = ReportParameterKind.String, StringValue = Optional.ToOptional(value) } };

    private static string ResolveDownloadsDirectory()
    {
        // Uses the Downloads folder under the user profile and falls back to the temp directory
        // when that folder does not exist.
        string dl = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
        return System.IO.Directory.Exists(dl) ? dl : System.IO.Path.GetTempPath();
    }

    private static string MakeUniquePath(string path)
    {
        // An unused path is returned as is. Otherwise report.csv becomes report_2.csv, then
        // report_3.csv and so on.
        if (!System.IO.File.Exists(path)) return path;
        string dir = System.IO.Path.GetDirectoryName(path) ?? "";
        string nameOnly = System.IO.Path.GetFileNameWithoutExtension(path);
        string ext = System.IO.Path.GetExtension(path);
        for (int i = 2; i < 1000; i++)
        {
            string p = System.IO.Path.Combine(dir, $"{nameOnly}_{i}{ext}");
            if (!System.IO.File.Exists(p)) return p;
        }
        // If report_2 through report_999 are all taken, the original path is returned even though
        // that file already exists.
        return path;
    }

    /// <summary>Er indstillingen "adjust.stock.cost.prices" slået til for denne organisationsenhed?</summary>
    private bool IsAutoAdjustmentEnabled(int organizationalUnitId)
    {
        try
        {
            // The setting is read at the organizational-unit level. A failed response or any
            // exception yields false.
            var response = _modelController.Resolve<ISettingsApiServiceClient>().GetSettingValues(new GetSettingValuesRequest
            {
                CategorySystemName = "inventory.stock",
                SettingSystemNames = new List<string> { "adjust.stock.cost.prices" },
                LevelId = new LevelId { Id = organizationalUnitId, TypeSystemName = "OrganizationalUnit" },
            });
            if (response.IsFailed) return false;
            // Only the first returned value's BoolValue is used. A null or empty list means false.
            return response.UnwrapValue()?.FirstOrDefault()?.BoolValue ?? false;
        }
        catch { return false; }
    }

    /// <summary>Antal stock adjustment requisitions i den givne tilstand, evt. med den første fejlbeskrivelse.</summary>
    private (int Count, string SampleError) CountRequisitions(StockAdjustmentRequisitionState state, bool includeSampleError)
    {
        try
        {
            // One row suffices when only the count is wanted. Twenty rows give a pool from which
            // to pick a sample error.
            var response = _modelController.Resolve<IStockAdjustmentRequisitionApiServiceClient>().GetStockAdjustmentRequisitionsPage(new GetStockAdjustmentRequisitionsPageRequest
            {
                Offset = 0,
                Count = includeSampleError ? 20 : 1,
                IncludeOverallEntryCount = true,
                States = Optional.ToOptionalIList(new List<StockAdjustmentRequisitionState> { state }),
            });
            if (response.IsFailed) return (0, null);
            var page = response.UnwrapValue();
            // OverallEntryCount is preferred. The fallback counts only the fetched page, so it can
            // report at most 1 or 20.
            int count = page.OverallEntryCount ?? page.Entries?.Count ?? 0;
            string sample = includeSampleError
                ? (page.Entries?.Select(r => r.Error).Where(e => !string.IsNullOrWhiteSpace(e)).FirstOrDefault())
                : null;
            return (count, sample);
        }
        catch { return (0, null); }
    }

    /// <summary>Antal blokerede kostpris-justeringer (BlockedCostPriceAdjustment), evt. for ét produkt.</summary>
    private int GetBlockedAdjustmentCount(int? productId)
    {
        try
        {
            // An empty filter counts blocked adjustments for all products. Passing a productId
            // narrows the count to that product.
            var filter = new BlockedCostPriceAdjustmentFilter();
            if (productId.HasValue) filter.ProductIds = Optional.ToOptional<IReadOnlyList<int>>(new List<int> { productId.Value });
            // A page of one row is fetched only to get OverallEntryCount, and failures count as 0.
            var response = _modelController.Resolve<IBlockedCostPriceAdjustmentApiServiceClient>().GetBlockedCostPriceAdjustmentPage(new GetBlockedCostPriceAdjustmentPageRequest
            {
                Offset = 0,
                Count = 1,
                IncludeOverallEntryCount = true,
                Filter = filter,
            });
            if (response.IsFailed) return 0;
            var page = response.UnwrapValue();
            return page.OverallEntryCount ?? page.Entries?.Count ?? 0;
        }
        catch { return 0; }
    }

    /// <summary>Fordeling pr. organisationsenhed/lokation/variant/serie med antal, finansværdi, FIFO-værdi og difference — største difference først.</summary>
    private static IReadOnlyList<StockLocationBreakdown> BuildLocationBreakdown(IReadOnlyList<StockEntry> entries, IReadOnlyDictionary<int, string> serialByInstanceId)
    {
        return entries
            .GroupBy(e => new { e.OrganizationalUnitId, e.ProductLocationId, Name = e.ProductLocation?.DisplayName, e.ProductVariantId, e.ProductInstanceId })
            .Select(g =>
            {
                decimal entryTotal = g.Sum(e => e.Count);
                // The finance value sums cost × count over every entry, settlement adjustments
                // included, while ComputeFifoValue leaves them out. The difference between the two
                // therefore includes those adjustments.
                decimal financeValue = Math.Round(g.Sum(e => e.CostPrice * e.Count), 2);
                decimal fifoValue = Math.Round(ComputeFifoValue(g), 2);
                // A location without a name shows as "lokation {id}". Serial-tracked groups get
                // "(serie …)" appended, using "?" when the serial is unknown.
                string localName = string.IsNullOrWhiteSpace(g.Key.Name) ? $"lokation {g.Key.ProductLocationId}" : g.Key.Name;
                string serial = g.Key.ProductInstanceId.HasValue && serialByInstanceId.TryGetValue(g.Key.ProductInstanceId.Value, out var s) ? s : null;
                return new StockLocationBreakdown(
                    g.Key.ProductInstanceId.HasValue ? localName + " (serie " + (string.IsNullOrWhiteSpace(serial) ? "?" : serial) + ")" : localName,
                    g.Key.OrganizationalUnitId,
                    g.Key.ProductVariantId,
                    g.Key.ProductInstanceId,
                    serial,
                    entryTotal,
                    financeValue,
                    fifoValue,
                    Math.Round(financeValue - fifoValue, 2));
            })
            .OrderByDescending(b => Math.Abs(b.Diff))
            .ToList();
    }

    /// <summary>Matcher lokationens visningsnavn (uden hensyn til store/små bogstaver) eller lokationens id.</summary>
    private static bool MatchesLocation(StockEntry e, string location)
        => string.Equals(e.ProductLocation?.DisplayName, location, StringComparison.OrdinalIgnoreCase)
           || e.ProductLocationId.ToString() == location.Trim();

    /// <summary>FIFO-værdi ud fra bevægelseskronologi: settlement-adjustments springes over, afgangene
    /// trækkes fra de ældste tilgange, og den resterende beholdning værdisættes til tilgangenes kostpris.</summary>
    private static decimal ComputeFifoValue(IEnumerable<StockEntry> entries)
    {
        // Ordering by Id after StockDate gives a stable order among movements dated on the same
        // day.
        var chronological = entries
            .Where(e => e.Kind != StockEntryKind.SettlementAdjustment)
            .OrderBy(e => e.StockDate).ThenBy(e => e.Id)
            .ToList();
        if (chronological.Count == 0) return 0m;
        // The total of all outgoing counts, as a negative number, is charged against the oldest
        // receipts, whatever the dates of those withdrawals.
        decimal startingSaldo = chronological.Where(e => e.Count < 0).Sum(e => e.Count);
        var units = new decimal[chronological.Count];
        decimal saldo = 0m;
        // units[i] is the receipts up to and including entry i minus all withdrawals, which is how
        // many of those receipts are still in stock.
        for (int i = 0; i < chronological.Count; i++)
        {
            if (chronological[i].Count > 0) saldo += chronological[i].Count;
            units[i] = saldo + startingSaldo;
        }
        decimal fifoValue = 0m;
        // For example, +10 at 5, then -4, then +6 at 7 give units of 6, 6 and 12. The first
        // receipt contributes 6 × 5 and the last contributes 6 × 7, for a total of 72 covering the
        // 12 units left.
        for (int i = 0; i < chronological.Count; i++)
        {
            // withdrawn is how many units the earlier receipts already account for. When that
            // figure is not positive, as with +3 then -4, nothing is subtracted, and the following
            // +6 is valued at only its remaining 5 units.
            decimal withdrawn = i > 0 && units[i - 1] > 0 ? units[i - 1] : 0m;
            decimal considered = units[i] - withdrawn;
            if (considered > 0 && chronological[i].Count > 0)
                fifoValue += chronological[i].CostPrice * considered;
        }
        return fifoValue;
    }

    /// <summary>Bevægelse uden kildetype på både den eksterne reference og kreditnota-referencen.</summary>
    private static bool IsManualMovement(StockEntry e)
    {
        // A movement counts as manual only when both the external reference and the credit-note
        // reference lack a source type. A null reference counts as lacking one.
        return string.IsNullOrEmpty(e.ExternalReference?.SourceType)
               && string.IsNullOrEmpty(e.CreditNoteExternalReference?.SourceType);
    }
}
