/*
 * Reconciles a stock-value export file against the finance ledger for one cut-off date, account by
 * account and in total. The public method reads the file rows and first checks the value column
 * against the FIFO column. It then maps each product to its addition stock account and reads
 * booked balances for the inventory accounts. Unposted stock movements are added per account, and
 * a counter-account is suggested for a correcting entry. The private helpers each call one service
 * client, and most swallow their own failures so that a partial result can still be returned with
 * notes.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;
using ExcelDataReader;
using Qualara.SyncTool.Common;
using System.Data;
using System.Globalization;
using TokenContext = Qualara.Core.Contract.Tokens.TokenContext;

namespace Qualara.SyncTool.Ai.StockValue;

public sealed partial class StockValueAnalysis
{
    /// <summary>
    /// Per-account booked-value reconciliation: compares the file's stock value per stock account
    /// with the booked finance balance plus the stock movements not yet posted to finance, as of
    /// the given date. Differences below <paramref name="materialityKr"/> are not reported.
    /// <para>
    /// fifoColumn is required: the file value and its FIFO column are checked against each other
    /// before anything else. Nothing is posted; a regulation account is only suggested, and it
    /// must lie outside the Inventory group.
    /// </para>
    /// </summary>
    public BookedValueReconciliationResult AnalyzeBookedValueReconciliation(
        string filePath,
        string identifierColumn,
        string valueColumn,
        string fifoColumn,
        string locationColumn,
        string ouColumn,
        string antalColumn,
        string variantColumn,
        string serialColumn,
        string characterSet,
        string asOfDate,
        int? regulationAccountNumber,
        decimal materialityKr = 1m)
    {
        // A missing or unparseable date falls back to the current moment; otherwise the cut-off is
        // the very end of the given day.
        var asOf = ParseAsOfDate(asOfDate);
        var asOfLabel = asOf.ToString("yyyy-MM-dd");
        List<FileRow> fileRows;
        decimal total;
        decimal fifoTotal;
        decimal fifoDiff;
        bool fifoReconciled;
        try
        {
            // This check runs before the file is opened, so a missing FIFO column returns an error
            // result with zero totals and no rows read.
            if (string.IsNullOrWhiteSpace(fifoColumn))
            {
                return BookedValueError(asOfLabel, false, 0, 0,
                    "fifoColumn is required — fase 4 only applies once FIFO == Lagerværdi, " +
                    "which cannot be checked without the FIFO column.");
            }

            // Any read failure, such as a missing file or an unknown column, lands in the catch
            // below and is reported with the file name only, not the full path.
            fileRows = ReadFileValues(filePath, identifierColumn, valueColumn, fifoColumn,
                locationColumn, ouColumn, antalColumn, characterSet, variantColumn, serialColumn, null);
        }
        catch (Exception ex)
        {
            return BookedValueError(asOfLabel, false, 0, 0, "Could not read '" +
                Path.GetFileName(filePath) + "': " + ex.Message);
        }

        total = Math.Round(fileRows.Sum(r => r.Value), 2);
        // A row with no FIFO value counts as 0 here, so files with gaps in that column show up as
        // a FIFO difference.
        fifoTotal = Math.Round(fileRows.Sum(r => r.Fifo.GetValueOrDefault()), 2);
        fifoDiff = Math.Round(total - fifoTotal, 2);
        // Tolerance: the larger of 100 kr and one basis point of the file total.
        fifoReconciled = Math.Abs(fifoDiff) <= Math.Max(100m, Math.Round(
            Math.Abs(total) * 0.0001m, 0));

        try
        {
            // The token scope is disposed when the try block exits, so every service call below
            // must stay inside it.
            using var scope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

            // Identifiers are de-duplicated case-insensitively before lookup, matching the
            // case-insensitive dictionary the helper returns.
            var (idToAccount, idToAccountByProductId, productError) = ResolveProductStockAccounts(
                fileRows.Select(r => r.Identifier).Distinct(StringComparer.OrdinalIgnoreCase).ToList());

            var byAccount = new Dictionary<int, decimal>();
            var inventoryValue = 0m;
            foreach (var r in fileRows)
            {
                // Account number 0 is treated the same as a missing mapping. Such rows go into
                // inventoryValue instead of any account bucket.
                if (idToAccount.TryGetValue(r.Identifier, out var acc) && acc > 0)
                {
                    byAccount[acc] = byAccount.GetValueOrDefault(acc) + r.Value;
                }
                else
                {
                    inventoryValue += r.Value;
                }
            }

            // Booked balances are requested by account Id but stored by account Number, the key
            // shared with the file and pending sums.
            var (inventoryAccounts, inventoryError) = ResolveInventoryAccounts();
            var accountNames = ResolveAccountNames();
            var finance = _modelController.Resolve<IFinancialEntryApiServiceClient>();
            var bookedByAccount = new Dictionary<int, decimal>();
            foreach (var a in inventoryAccounts)
            {
                var bal = finance.GetFinancialAccountBalance(new GetFinancialAccountBalanceRequest()
                {
                    AccountId = a.Id,
                    FinancialEntryFilter = new FinancialEntryFilter { FinancialDateTo = asOf.ToOptional() }.ToOptional(),
                });
                // A failed balance call leaves the account out of bookedByAccount. It then appears
                // only if the file has value on it, with a booked value of 0.
                if (!bal.IsFailed)
                {
                    bookedByAccount[a.Number] = Math.Round(bal.UnwrapValue().Balance, 2);
                }
            }

            // Pending sums are keyed through ProductId, so only movements of products that appear
            // in the file are counted.
            var pending = ResolvePendingFinanceByAccount(idToAccountByProductId, asOf);

            // The result is the ordered set of every account that is either booked or present in
            // the file, so an account with a booked balance but no file value still gets a line.
            var accountNumbers = bookedByAccount.Keys
                .Union(byAccount.Keys)
                .Distinct()
                .OrderBy(n => n)
                .ToList();

            var lines = new List<BookedValueAccountLine>();
            foreach (var acc in accountNumbers)
            {
                // Differences below the materiality threshold (kr) are not reported; pass 0 to
                // show everything.
                var file = Math.Round(byAccount.GetValueOrDefault(acc), 2);
                var book = bookedByAccount.GetValueOrDefault(acc);
                var pend = Math.Round(pending.GetValueOrDefault(acc), 2);
                var expected = book + pend;
                // Example: a file value of 1,000, a booked value of 900 and pending of 50 give a
                // delta of 50. The comparison is strict, so a delta exactly equal to materialityKr
                // is still reported.
                var delta = Math.Round(file - expected, 2);
                if (Math.Abs(delta) < materialityKr)
                {
                    continue;
                }

                // The side label is Debet for zero or positive deltas and Kredit for negative
                // ones. It describes the direction of the per-account correction.
                lines.Add(new BookedValueAccountLine(
                    acc,
                    accountNames.GetValueOrDefault(acc, acc.ToString()),
                    file,
                    book,
                    pend,
                    delta,
                    delta >= 0 ? "Debet" : "Kredit"));
            }

            var accountSet = inventoryAccounts.Select(a => a.Number).ToHashSet();
            // Only the inventory group's account numbers are excluded from the name-based
            // candidates. An explicit number is accepted without this check, and the note below
            // covers that case.
            var (regCandidate, regulationCandidates) = ResolveRegulationAccount(
                regulationAccountNumber, accountSet);

            // Grand-total identity: file total against booked plus pending.
            var bookedTotal = Math.Round(bookedByAccount.Values.Sum(), 2);
            var pendingTotal = Math.Round(pending.Values.Sum(), 2);
            // The total identity uses all booked and pending sums, so it ignores the materiality
            // filter that hides small per-account lines.
            var finalDiff = Math.Round(total - bookedTotal - pendingTotal, 2);
            // Example: with a file total of 10,000, a booked balance of 35,000 exceeds the 30,000
            // limit and marks the per-account split as only indicative. A zero file total always
            // counts as reliable.
            var perAccountReliable = total == 0
                || !bookedByAccount.Values.Any(b => Math.Abs(b) > Math.Abs(total) * 3m);

            var notes = new List<string>();
            // This adds a warning when the explicit regulation account is itself in the inventory
            // group, because posting against it would leave the booked stock value unchanged.
            if (regulationAccountNumber.HasValue)
            {
                var accId = regulationAccountNumber.GetValueOrDefault();
                if (accountSet.Contains(accId))
                {
                    notes.Add($"ADVARSEL: reguleringskonto {accId} er SELV en lagerkonto (i Inventory-gruppen). En korrektion mod den flytter kun værdi mellem to lagerkonti, så Bogført lagerværdi er UÆNDRET og gabet mod FIFO/Lagerværdi lukkes IKKE. Vælg en modkonto UDENFOR lagergruppen (typisk en P&L lagerregulerings-/vareforbrugskonto).");
                }
            }
            // This note is added whenever no candidate was found, including when the account
            // lookup itself failed.
            if (regCandidate is null)
            {
                notes.Add("Ingen reguleringskonto foreslået (intet navne-match udenfor lagergruppen). Bed operatøren angive modkontoen — den skal ligge UDENFOR Inventory-gruppen, ellers ændres Bogført lagerværdi ikke.");
            }
            if (!perAccountReliable)
            {
                notes.Add("PER-KONTO-LINJERNE ER KUN VEJLEDENDE: mindst én lagerkonto bærer kumulativ flow (køb/forbrug), ikke ren beholdning — per-konto-fordelingen er et flow-artefakt. Brug TOTALKORREKTIONEN mod reguleringskontoen, ikke per-konto-posteringer.");
            }
            // This reports the value of rows whose product had no account or account 0, which are
            // excluded from every per-account line.
            if (inventoryValue != 0)
            {
                notes.Add($"{Math.Round(inventoryValue, 2)} kr af lagerværdien kunne ikke henføres til en kategori-konto (produkt uden konto/kategori).");
            }
            if (!string.IsNullOrEmpty(productError))
            {
                notes.Add(productError);
            }
            if (!string.IsNullOrEmpty(inventoryError))
            {
                notes.Add(inventoryError);
            }
            // This caveat is always appended, because accounts are grouped on the category's
            // addition account only.
            notes.Add("Mål pr. konto grupperes på kategoriens tilgangskonto; når tilgangs- og afgangskonto er forskellige eller er flow-konti, holder afstemningen kun på totalniveau.");

            // The notes are joined with spaces into one string, and the error field is null on
            // success.
            return new BookedValueReconciliationResult(
                fifoReconciled,
                fifoDiff,
                total,
                bookedTotal,
                pendingTotal,
                finalDiff,
                regCandidate,
                regulationCandidates,
                lines,
                asOfLabel,
                string.Join(" ", notes),
                null);
        }
        catch (Exception ex)
        {
            // A failure after the FIFO check keeps the FIFO figures and the file total, so the
            // caller still sees whether stage one passed.
            return BookedValueError(asOfLabel, fifoReconciled, fifoDiff, total, ex.Message);
        }
    }

    /// <summary>
    /// This builds the error-shaped result: booked, pending and final difference are zero, with no
    /// candidates, no lines and no notes.
    /// </summary>
    private static BookedValueReconciliationResult BookedValueError(
        string asOfLabel,
        bool fifoReconciled,
        decimal fifoDiff,
        decimal totalTarget,
        string error)
        => new BookedValueReconciliationResult(
            fifoReconciled,
            fifoDiff,
            totalTarget,
            0,
            0,
            0,
            null,
            Array.Empty<RegulationAccountCandidate>(),
            Array.Empty<BookedValueAccountLine>(),
            asOfLabel,
            null,
            error);

    /// <summary>
    /// AssumeLocal applies the local offset when the input carries none. Because of the invariant
    /// culture, the input format does not depend on the machine's locale.
    /// </summary>
    private static DateTimeOffset ParseAsOfDate(string? asOfDate)
    {
        if (!string.IsNullOrWhiteSpace(asOfDate)
            && DateTimeOffset.TryParse(
                asOfDate,
                CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeLocal,
                out var parsed))
        {
            // Moving to the next midnight and stepping back one tick makes the filter include
            // entries stamped at any time on the given day.
            return parsed.Date.AddDays(1).AddTicks(-1);
        }
        return DateTimeOffset.Now;
    }

    /// <summary>
    /// Resolves each product identifier to its addition stock account number. Also returns the
    /// ProductId→account map for the pending-finance grouping.
    /// </summary>
    private (Dictionary<string, int> idToAccount, Dictionary<int, int> idToAccountByProductId, string? error) ResolveProductStockAccounts(List<string> identifiers)
    {
        // An empty identifier list returns empty maps without touching the product service.
        var idToAccount = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        var idToAccountByProductId = new Dictionary<int, int>();
        if (identifiers.Count == 0)
        {
            return (idToAccount, idToAccountByProductId, null);
        }

        try
        {
            var products = _modelController.Resolve<IProductApiServiceClient>();
            // Identifiers are sent in batches of MovementsPageSize. A failed batch is skipped
            // silently, so its products fall into the unassigned value.
            for (var i = 0; i < identifiers.Count; i += MovementsPageSize)
            {
                var batch = identifiers.Skip(i).Take(MovementsPageSize).ToList();
                var resp = products.GetProductInfosByIdentifiers(new GetProductInfosByIdentifiersRequest
                {
                    Identifiers = batch,
                });
                if (resp.IsFailed)
                {
                    continue;
                }

                foreach (var kr in resp.UnwrapValue())
                {
                    // Per-key failures are skipped too, and a later duplicate key overwrites an
                    // earlier mapping.
                    if (!kr.IsSuccess())
                    {
                        continue;
                    }

                    var info = kr.GetValueOrDefault();
                    if (info is not null && !string.IsNullOrEmpty(kr.Key))
                    {
                        idToAccount[kr.Key] = info.AdditionStockAccountNumber;
                        idToAccountByProductId[info.Id] = info.AdditionStockAccountNumber;
                    }
                }
            }

            return (idToAccount, idToAccountByProductId, null);
        }
        catch (Exception ex)
        {
            // An exception keeps whatever was mapped before it and returns a message that the
            // caller appends to its notes.
            return (idToAccount, idToAccountByProductId, "Kunne ikke opslå produkt-konti: " + ex.Message);
        }
    }

    /// <summary>
    /// Both settlement kinds are excluded from pending sums by the filter in the paging loop below.
    /// </summary>
    private static bool IsSettlementFamily(StockEntryKind kind)
        => kind is StockEntryKind.Settlement or StockEntryKind.SettlementAdjustment;

    /// <summary>
    /// Sums, per stock account, the cost of stock movements up to <paramref name="asOf"/> that
    /// have no financial date yet and are not reserved, leaving out the settlement family.
    /// </summary>
    private Dictionary<int, decimal> ResolvePendingFinanceByAccount(Dictionary<int, int> idToAccount, DateTimeOffset asOf)
    {
        var pending = new Dictionary<int, decimal>();
        try
        {
            var stockEntries = _modelController.Resolve<IStockEntryApiServiceClient>();
            var offset = 0;
            IList<StockEntry> entries;
            // Paging stops on a failed page, an empty page, a short page, or once offset reaches
            // MaxUnpostedToScan, so very large backlogs are only partly summed.
            do
            {
                // The request asks for entries dated up to the cut-off, with no financial date,
                // and with a reserved count between 0 and 0.
                var page = stockEntries.GetStockEntryPage(new GetStockEntryPageRequest
                {
                    Offset = offset,
                    Count = MovementsPageSize,
                    StockDateTo = asOf.ToOptional(),
                    FinancialDate = new NullableDateRangeFilter(NullableRangeFilterKind.IsNull, null).ToOptional(),
                    ReservedCountFrom = 0m.ToOptional(),
                    ReservedCountTo = 0m.ToOptional(),
                });
                if (page.IsFailed)
                {
                    break;
                }

                entries = page.UnwrapValue().Entries ?? new List<StockEntry>();
                if (entries.Count == 0)
                {
                    break;
                }

                // Entries with zero count and settlement-family entries are dropped before
                // summing. Entries whose product maps to no account or to account 0 are ignored.
                foreach (var entry in entries.Where(e => e.Count != 0 && !IsSettlementFamily(e.Kind)))
                {
                    if (idToAccount.TryGetValue(entry.ProductId, out var account) && account > 0)
                    {
                        pending[account] = pending.GetValueOrDefault(account) + entry.CostAmount;
                    }
                }

                // The offset advances by the rows actually returned, not by the requested page
                // size.
                offset += entries.Count;
            }
            while (entries.Count >= MovementsPageSize && offset < MaxUnpostedToScan);
        }
        catch
        {
            // Best effort: whatever was collected before the failure is returned.
        }

        return pending;
    }

    private Dictionary<int, string> ResolveAccountNames()
    {
        var names = new Dictionary<int, string>();
        try
        {
            var resp = _modelController.Resolve<IFinancialAccountApiServiceClient>()
                .GetFinancialAccounts(new GetFinancialAccountsRequest());
            if (!resp.IsFailed)
            {
                foreach (var kr in resp.UnwrapValue())
                {
                    var account = kr.GetValueOrDefault();
                    if (account is not null)
                    {
                        // The account number text stands in for a missing display name, so every
                        // stored name is non-null.
                        names[account.Number] = account.DisplayName ?? account.Number.ToString();
                    }
                }
            }
        }
        catch
        {
            // Best effort: callers fall back to the account number.
        }

        return names;
    }

    /// <summary>
    /// Picks the regulation account: the explicit number when it is an enabled manual-entry
    /// balance sheet or P&amp;L account, otherwise the accounts outside the stock accounts ranked
    /// by how many name hints they match, then by number.
    /// </summary>
    private (RegulationAccountCandidate? candidate, IReadOnlyList<RegulationAccountCandidate> candidates) ResolveRegulationAccount(
        int? explicitNumber,
        HashSet<int> stockAccountNumbers)
    {
        try
        {
            var resp = _modelController.Resolve<IFinancialAccountApiServiceClient>()
                .GetFinancialAccounts(new GetFinancialAccountsRequest());
            if (resp.IsFailed)
            {
                return (null, Array.Empty<RegulationAccountCandidate>());
            }

            // Only undeleted, enabled, manual-entry accounts of balance-sheet or P&L kind are
            // eligible, both for the explicit number and for suggestions.
            var accounts = resp.UnwrapValue()
                .Select(k => k.GetValueOrDefault())
                .Where(a => a != null && !a.IsDeleted && a.IsEnabled && a.IsEnabledForManualEntries
                    && (a.AccountKind == AccountKind.BalanceSheet || a.AccountKind == AccountKind.ProfitAndLoss))
                .ToList();

            // An explicit number that is not in the eligible list falls through to the name-based
            // ranking rather than failing.
            if (explicitNumber.HasValue)
            {
                var number = explicitNumber.GetValueOrDefault();
                var match = accounts.FirstOrDefault(a => a.Number == number);
                if (match is not null)
                {
                    return (new RegulationAccountCandidate(match.Number, match.DisplayName ?? match.Number.ToString()),
                        Array.Empty<RegulationAccountCandidate>());
                }
            }

            // Each remaining account is scored by how many RegulationNameHints occur in its
            // display name, ignoring case. Zero scores are dropped, and ties are ordered by
            // ascending account number.
            var candidates = accounts
                .Where(a => !stockAccountNumbers.Contains(a.Number))
                .Select(a => (Account: a, Score: RegulationNameHints.Count(h =>
                    (a.DisplayName ?? "").Contains(h, StringComparison.OrdinalIgnoreCase))))
                .Where(x => x.Score > 0)
                .OrderByDescending(x => x.Score)
                .ThenBy(x => x.Account.Number)
                .Select(x => new RegulationAccountCandidate(
                    x.Account.Number, x.Account.DisplayName ?? x.Account.Number.ToString()))
                .ToList();

            // The first candidate, or null when none scored, becomes the suggestion, and the full
            // ranked list is returned alongside it.
            return (candidates.FirstOrDefault(), candidates);
        }
        catch
        {
            return (null, Array.Empty<RegulationAccountCandidate>());
        }
    }
}
