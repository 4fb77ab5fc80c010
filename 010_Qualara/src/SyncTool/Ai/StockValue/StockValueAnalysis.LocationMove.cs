/*
 * Produces a stock-move draft file and a list of off-FIFO buckets from a stock report file. Both
 * read the rows through ReadFileValues. BuildLocationMoveFile keeps its per-run state in a
 * LocationMove, whose ResolveTargetLocation picks each target, and writes a semicolon CSV beside
 * the source file. ListOffFifoBuckets groups rows that lack a FIFO value and, for negative stock
 * with no stock elsewhere, calls OpenIncoming, which checks deliveries, invoices and orders in
 * that order. The API methods open a token scope from the active session before resolving service
 * clients.
 */
using System.Globalization;
using System.Text;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Ai.StockValue;

public sealed partial class StockValueAnalysis
{
    /// <summary>
    /// Only the detail list of ListOffFifoBuckets is limited by this value. A bucket of −2.50 still
    /// counts in the totals but is not listed, while one of −3.00 is.
    /// </summary>
    private const decimal MaterialBucketValue = 3m;

    /// <summary>The state of one location move: the strategy, the source location and where each item's stock lies.</summary>
    private sealed partial class LocationMove
    {
        /// <summary>
        /// Lower-cased and already checked to be fixed, moststock or priority.
        /// </summary>
        public string strategy;
        /// <summary>
        /// The trimmed toLocation, or null when blank. The fixed strategy uses it as the target,
        /// and the other strategies use it when an item has no candidate.
        /// </summary>
        public string fallback;
        /// <summary>
        /// Trimmed; IsFromLocation matches it without regard to case.
        /// </summary>
        public string from;
        /// <summary>
        /// Must be the same key function that groups candidatesByItem, or lookups in
        /// ResolveTargetLocation would miss.
        /// </summary>
        public Func<FileRow, string> rowKey;
        /// <summary>
        /// Row key to (location, summed count) pairs for locations other than the source.
        /// </summary>
        public Dictionary<string, List<(string, decimal)>> candidatesByItem;
        /// <summary>
        /// Empty unless the strategy is priority, in which case missing locations rank last.
        /// </summary>
        public IReadOnlyDictionary<string, int> priorityByLocation;
    }

    /// <summary>
    /// Writes a stock-draft file that moves every row on <paramref name="fromLocation"/> to a target location: an afgang
    /// (−count) there and a tilgang (+count) on the target chosen by <paramref name="targetStrategy"/> ('fixed', 'moststock'
    /// or 'priority', which reads the location priorities through <paramref name="loadPriorities"/>). Only the file is written.
    /// </summary>
    public static LocationMoveFileResult BuildLocationMoveFile(string filePath, string? identifierColumn, string? locationColumn, string? antalColumn,
        string fromLocation, string toLocation, string targetStrategy, string? serialColumn, string? variantColumn, string? ouColumn,
        string? characterSet, string? outputFileName, string? costColumn, Func<IReadOnlyDictionary<string, int>> loadPriorities)
    {
        // A blank strategy defaults to fixed, and case and padding are ignored, so " MostStock" is
        // accepted.
        var strategy = string.IsNullOrWhiteSpace(targetStrategy) ? "fixed" : targetStrategy.Trim().ToLowerInvariant();
        if (strategy is not ("fixed" or "moststock" or "priority"))
            return LocationMoveFileResult.Failed($"Unknown targetStrategy '{targetStrategy}': use fixed, moststock or priority.");
        // fromLocation is always required; for moststock and priority, toLocation is only an
        // optional fallback.
        if (string.IsNullOrWhiteSpace(fromLocation) || (strategy == "fixed" && string.IsNullOrWhiteSpace(toLocation)))
            return LocationMoveFileResult.Failed("fromLocation is required, and toLocation for 'fixed'.");
        try
        {
            // The count column doubles as the value read, so rows without a count are left out.
            var rows = ReadFileValues(filePath, identifierColumn, antalColumn, null, locationColumn, ouColumn, antalColumn, characterSet, variantColumn, serialColumn, costColumn);
            // BuildRowKey upper-cases only the identifier, so "abc" and "ABC" share candidates but
            // different variants or units do not.
            var move = new LocationMove { strategy = strategy, fallback = NullIfBlank(toLocation), from = fromLocation.Trim(), rowKey = BuildRowKey };
            // Candidates are rows off the source location with a location and a positive count,
            // grouped by key and then by exact location name. Rows for item X on L1 with counts 2
            // and 3 and on L2 with 4 give [(L1, 5), (L2, 4)].
            move.candidatesByItem = rows.Where(it => !move.IsFromLocation(it) && !string.IsNullOrWhiteSpace(it.Location) && it.Value > 0)
                .GroupBy(BuildRowKey).ToDictionary(it => it.Key, it => it.GroupBy(row => row.Location!).Select(location => (location.Key, location.Sum(row => row.Value))).ToList());
            // loadPriorities is invoked only for the priority strategy, so the other strategies
            // make no API call for it.
            move.priorityByLocation = strategy == "priority" ? loadPriorities() : new Dictionary<string, int>();

            // Counts are written with a dot decimal, e.g. 2.5, unlike the da-DK report.
            var invariant = CultureInfo.InvariantCulture;
            var hasSerial = !string.IsNullOrWhiteSpace(serialColumn);
            var hasCost = !string.IsNullOrWhiteSpace(costColumn);
            // The optional header columns appear exactly when Line appends the matching field, so
            // header and rows stay aligned.
            var csv = new StringBuilder("Varenummer;Lokation;Antal" + (hasSerial ? ";Serienummer" : "") + (hasCost ? ";Kostpris" : "") + "\r\n");
            int moved = 0, zero = 0, byStrategy = 0, usedFallback = 0;
            decimal total = 0;
            var variants = new List<string>();
            var noTarget = new List<string>();
            foreach (var row in rows.Where(move.IsFromLocation))
            {
                // Zero counts are skipped and tallied. A negative count is not skipped and yields
                // a positive line on the source and a negative one on the target.
                if (row.Value == 0) { zero++; continue; }
                // Rows with a variant are never moved, because the output has no variant column.
                // They are listed as "identifier (variant)".
                if (row.Variant != null) { variants.Add($"{row.Identifier} ({row.Variant})"); continue; }
                var target = move.ResolveTargetLocation(row);
                // Under fixed, ResolveTargetLocation already returns the fallback, so neither
                // byStrategy nor usedFallback increases. usedFallback only counts moststock or
                // priority rows that had no candidate.
                if (target != null && strategy != "fixed") byStrategy++;
                else if (target == null && move.fallback != null) { target = move.fallback; usedFallback++; }
                // Without a target the row is left out and reported; the result carries the full
                // count but only the first 20 identifiers.
                if (target == null) { noTarget.Add(row.Identifier); continue; }
                // Each field goes through Escape. Serial and cost are appended only when their
                // columns were named, and a missing cost becomes an empty field.
                void Line(string location, decimal count) => csv.Append(string.Join(';', new[] { Escape(row.Identifier), Escape(location), count.ToString(invariant) }
                    .Concat(hasSerial ? [Escape(row.Serial)] : []).Concat(hasCost ? [row.Cost?.ToString(invariant) ?? ""] : []))).Append("\r\n");
                // A count of 4 moving from A to B writes "X;A;-4" (afgang) and then "X;B;4"
                // (tilgang).
                Line(move.from, -row.Value);
                Line(target, row.Value);
                moved++;
                // Because the count column was read as the value, total is a summed quantity, not
                // money.
                total += row.Value;
            }

            var name = !string.IsNullOrWhiteSpace(outputFileName) ? outputFileName.Trim()
                : strategy == "fixed" ? $"lager_flyt_{move.from}_til_{toLocation.Trim()}.csv" : $"lager_flyt_{move.from}_{strategy}.csv";
            // Characters invalid in file names, such as '/' in a location name, become '_'.
            name = string.Concat(name.Select(it => Path.GetInvalidFileNameChars().Contains(it) ? '_' : it));
            // The file goes to the source file's folder. A null folder becomes an empty string,
            // which makes the path relative to the working directory.
            var path = StockValueDiagnosisPdf.MakeUniquePath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(filePath)) ?? "", name));
            // UTF-8 with a byte order mark, as in WriteResultCsv.
            File.WriteAllText(path, csv.ToString(), new UTF8Encoding(true));
            // The target field shows the fallback location, or the strategy name when there is
            // none. Both name lists are capped at 20.
            return new LocationMoveFileResult(path, move.from, move.fallback ?? strategy, moved, total, variants.Count, zero, variants.Take(20).ToList(), null,
                byStrategy, usedFallback, noTarget.Count, noTarget.Take(20).ToList());
        }
        catch (Exception ex) when (ex is InvalidOperationException or IOException or UnauthorizedAccessException)
        {
            // Only missing columns, I/O and access errors become a failed result; other exceptions
            // propagate.
            return LocationMoveFileResult.Failed(ex.Message);
        }
    }

    /// <summary>Each stock location's priority by name (1 = highest), for the 'priority' move strategy.</summary>
    public IReadOnlyDictionary<string, int> LoadLocationPriorities()
    {
        using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        var client = _modelController.Resolve<IProductLocationApiServiceClient>();
        var priorities = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        // Pages of 500 are read until one comes back shorter. A full final page therefore costs
        // one extra, empty call.
        for (var offset = 0; ; offset += 500)
        {
            var page = client.GetProductLocationPage(new GetProductLocationPageRequest { Offset = offset, Count = 500 }).UnwrapValue().Entries?.ToList() ?? [];
            // Locations without a display name are skipped. On a duplicate name, ignoring case,
            // TryAdd keeps the first one's priority.
            foreach (var location in page.Where(it => it.DisplayName != null))
                priorities.TryAdd(location.DisplayName.Trim(), (int)location.PriorityKind);
            if (page.Count < 500) return priorities;
        }
    }

    /// <summary>
    /// The off-FIFO buckets of a stock-value report (rows without a FIFO value), each with what to do about it: a
    /// negative one is moved ('Flyt') where the same item has stock on another location of the unit, booked ('Bogfør')
    /// where an open purchase document brings it, else reset ('Nulstil'); a positive one is reconciled ('Afstem').
    /// </summary>
    public OffFifoBucketsResult ListOffFifoBuckets(string filePath, string identifierColumn, string valueColumn, string fifoColumn, string locationColumn,
        string ouColumn, string antalColumn, string variantColumn, string serialColumn, string characterSet)
    {
        // Any failure except cancellation becomes a result with zero totals and the message.
        try
        {
            var rows = ReadFileValues(filePath, identifierColumn, valueColumn, fifoColumn, locationColumn, ouColumn, antalColumn, characterSet, variantColumn, serialColumn);
            // A bucket's count is summed only if some row has one, with missing counts taken as 0.
            // Counts 2 and null give 2; all null gives null. Grouping here compares identifiers
            // case-sensitively.
            var buckets = rows.Where(it => it.Fifo == null && it.Value != 0)
                .GroupBy(it => (it.Identifier, it.Variant, it.Serial, it.Location, it.OrganizationalUnit))
                .Select(it => (it.Key, Value: it.Sum(row => row.Value), Count: it.Any(row => row.Count != null) ? it.Sum(row => row.Count ?? 0) : (decimal?)null))
                .ToList();
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            // The cache also stores null, so an identifier without open documents is looked up
            // once per call, whatever its case.
            var incoming = new Dictionary<string, OpenIncomingInfo?>(StringComparer.OrdinalIgnoreCase);
            var result = new List<OffFifoBucket>();
            foreach (var (key, value, count) in buckets)
            {
                // For negative stock: the same item's stock on another location of the unit, by count where the report has one.
                var elsewhere = rows.Where(it => value < 0 && it.Identifier == key.Identifier && it.Variant == key.Variant && it.Serial == key.Serial
                        && it.OrganizationalUnit == key.OrganizationalUnit && it.Location != key.Location && (it.Count ?? it.Value) > 0)
                    .Select(it => $"{it.Location} ({(it.Count ?? it.Value):N0})").ToList();
                // The open-document lookup runs only for negative buckets with no stock elsewhere.
                // The assignment stores the result before it is used.
                var open = value < 0 && elsewhere.Count == 0
                    ? incoming.TryGetValue(key.Identifier, out var known) ? known : incoming[key.Identifier] = OpenIncoming(key.Identifier)
                    : null;
                // Value is never zero here, so the choice is Afstem when positive, then Flyt, then
                // Bogfør, else Nulstil.
                var handling = value > 0 ? "Afstem" : elsewhere.Count > 0 ? "Flyt" : open != null ? "Bogfør" : "Nulstil";
                result.Add(new OffFifoBucket(key.Identifier, key.Variant, key.Serial, key.Location, key.OrganizationalUnit, count, value,
                    elsewhere, open?.Kind, open?.Reference, handling));
            }
            // Counts and sums cover every bucket; only the listed buckets are filtered by
            // MaterialBucketValue and sorted by absolute value, largest first.
            return new OffFifoBucketsResult(result.Count, result.Sum(it => it.Value), result.Where(it => it.Value < 0).Sum(it => it.Value),
                result.Where(it => it.Value > 0).Sum(it => it.Value), result.Count(it => it.RecommendedHandling == "Flyt"),
                result.Count(it => it.RecommendedHandling == "Bogfør"), result.Count(it => it.RecommendedHandling == "Nulstil"),
                result.Count(it => it.RecommendedHandling == "Afstem"),
                result.Where(it => Math.Abs(it.Value) >= MaterialBucketValue).OrderByDescending(it => Math.Abs(it.Value)).ToList(), null);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            return new OffFifoBucketsResult(0, 0, 0, 0, 0, 0, 0, 0, [], ex.Message);
        }
    }

    /// <summary>The open purchase document that brings the product in (delivery, then invoice, then order); null when none does.</summary>
    private OpenIncomingInfo? OpenIncoming(string identifier)
    {
        // The first successful, non-null product info is used; failed lookups are ignored, and no
        // product means no open document.
        var product = _modelController.Resolve<IProductApiServiceClient>().GetProductInfosByIdentifiers(new GetProductInfosByIdentifiersRequest { Identifiers = [identifier] })
            .UnwrapValue().Where(it => it.IsSuccess()).Select(it => it.GetValueOrDefault()).FirstOrDefault(it => it != null);
        if (product == null) return null;
        // The checks stop at the first match, so the invoice and order calls are made only when
        // earlier checks fail. Quantities must exceed 0.5, and the reference is always null.
        return GetOpenIncomingDeliveryQuantity(product.Id) > 0.5m ? new OpenIncomingInfo("delivery", null)
            : HasOpenIncomingInvoice(product.Id) ? new OpenIncomingInfo("invoice", null)
            : GetOpenOrderedNotInStockQuantity(product.Id) > 0.5m ? new OpenIncomingInfo("order", null)
            : null;
    }
}
