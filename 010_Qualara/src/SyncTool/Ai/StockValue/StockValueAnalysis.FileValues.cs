/*
 * Loads a stock-value export from a CSV or Excel file into FileRow records and provides helpers
 * that write and summarise the comparison results. ReadFileValues opens the file through
 * OpenSource, resolves each configured header with IndexOf, then streams the rows and parses every
 * numeric cell with TryParseDecimal. WriteResultCsv writes finished StockValueRow items as a
 * semicolon-separated file with Danish number formatting. BuildDiffDistribution groups absolute
 * differences into bands. BuildRowKey builds the composite key used to match file rows with each
 * other.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.DataProviders;

namespace Qualara.SyncTool.Ai.StockValue;

public sealed partial class StockValueAnalysis
{
    /// <summary>
    /// Identifier is always trimmed and non-empty, and Value always holds a parsed number. Every
    /// other member is null when its column is not configured, its cell is null, or its numeric
    /// text fails to parse.
    /// </summary>
    private sealed record FileRow(string Identifier, decimal Value, decimal? Fifo, string? Location, string? OrganizationalUnit, decimal? Count = null, string? Variant = null, string? Serial = null, decimal? Cost = null);

    private static readonly string[] RegulationNameHints =
    {
        "regulering", "justering", "afstemning", "lagerregulering", "vareregulering", "vareforbrug", "nedskrivning"
    };

    private sealed record OpenIncomingInfo(string Kind, string? Reference);


    /// <summary>
    /// The identifier and value columns are required. An optional column given as null or
    /// whitespace is turned off with index -1. A named column that is missing throws, and the
    /// message lists the headers that were found so the caller can correct the name.
    /// </summary>
    private static List<FileRow> ReadFileValues(string filePath, string identifierColumn, string valueColumn, string? fifoColumn, string? locationColumn, string? ouColumn, string? antalColumn, string characterSet, string? variantColumn = null, string? serialColumn = null, string? costColumn = null)
    {
        // The rows are copied into the list before the method returns, so disposing the source at
        // the end of the method loses no data.
        using var source = OpenSource(filePath, characterSet);
        var columns = source.GetColumns();
        var idIndex = IndexOf(columns, identifierColumn);
        var valueIndex = IndexOf(columns, valueColumn);
        if (idIndex < 0)
            throw new InvalidOperationException($"Column '{identifierColumn}' not found. Columns: {string.Join(", ", columns)}");
        if (valueIndex < 0)
            throw new InvalidOperationException($"Column '{valueColumn}' not found. Columns: {string.Join(", ", columns)}");
        var fifoIndex = string.IsNullOrWhiteSpace(fifoColumn) ? -1 : IndexOf(columns, fifoColumn);
        if (!string.IsNullOrWhiteSpace(fifoColumn) && fifoIndex < 0)
            throw new InvalidOperationException($"Column '{fifoColumn}' not found. Columns: {string.Join(", ", columns)}");
        var locationIndex = string.IsNullOrWhiteSpace(locationColumn) ? -1 : IndexOf(columns, locationColumn);
        if (!string.IsNullOrWhiteSpace(locationColumn) && locationIndex < 0)
            throw new InvalidOperationException($"Column '{locationColumn}' not found. Columns: {string.Join(", ", columns)}");
        var ouIndex = string.IsNullOrWhiteSpace(ouColumn) ? -1 : IndexOf(columns, ouColumn);
        if (!string.IsNullOrWhiteSpace(ouColumn) && ouIndex < 0)
            throw new InvalidOperationException($"Column '{ouColumn}' not found. Columns: {string.Join(", ", columns)}");
        var antalIndex = string.IsNullOrWhiteSpace(antalColumn) ? -1 : IndexOf(columns, antalColumn);
        if (!string.IsNullOrWhiteSpace(antalColumn) && antalIndex < 0)
            throw new InvalidOperationException($"Column '{antalColumn}' not found. Columns: {string.Join(", ", columns)}");
        var variantIndex = string.IsNullOrWhiteSpace(variantColumn) ? -1 : IndexOf(columns, variantColumn);
        if (!string.IsNullOrWhiteSpace(variantColumn) && variantIndex < 0)
            throw new InvalidOperationException($"Column '{variantColumn}' not found. Columns: {string.Join(", ", columns)}");
        var serialIndex = string.IsNullOrWhiteSpace(serialColumn) ? -1 : IndexOf(columns, serialColumn);
        if (!string.IsNullOrWhiteSpace(serialColumn) && serialIndex < 0)
            throw new InvalidOperationException($"Column '{serialColumn}' not found. Columns: {string.Join(", ", columns)}");
        var costIndex = string.IsNullOrWhiteSpace(costColumn) ? -1 : IndexOf(columns, costColumn);
        if (!string.IsNullOrWhiteSpace(costColumn) && costIndex < 0)
            throw new InvalidOperationException($"Column '{costColumn}' not found. Columns: {string.Join(", ", columns)}");

        var result = new List<FileRow>();
        // A bad optional cell never drops a row. A row is skipped only when its identifier is
        // blank or its value cannot be parsed, so skipped rows add nothing to any total.
        foreach (var row in source.StreamRows())
        {
            var identifier = row.IsDBNull(idIndex) ? null : row.GetString(idIndex)?.Trim();
            if (string.IsNullOrEmpty(identifier))
                continue;
            if (!TryParseDecimal(row.IsDBNull(valueIndex) ? null : row.GetString(valueIndex), out var value))
                continue;
            decimal? fifo = null;
            if (fifoIndex >= 0 && !row.IsDBNull(fifoIndex) && TryParseDecimal(row.GetString(fifoIndex), out var fifoParsed))
                fifo = fifoParsed;
            // Location and organisational unit are trimmed but not passed through NullIfBlank, so
            // a whitespace-only cell becomes an empty string here, whereas variant and serial
            // become null.
            var location = locationIndex >= 0 && !row.IsDBNull(locationIndex) ? row.GetString(locationIndex)?.Trim() : null;
            var ou = ouIndex >= 0 && !row.IsDBNull(ouIndex) ? row.GetString(ouIndex)?.Trim() : null;
            decimal? count = null;
            if (antalIndex >= 0 && !row.IsDBNull(antalIndex) && TryParseDecimal(row.GetString(antalIndex), out var countParsed))
                count = countParsed;
            var variant = variantIndex >= 0 && !row.IsDBNull(variantIndex) ? NullIfBlank(row.GetString(variantIndex)) : null;
            var serial = serialIndex >= 0 && !row.IsDBNull(serialIndex) ? NullIfBlank(row.GetString(serialIndex)) : null;
            decimal? cost = null;
            if (costIndex >= 0 && !row.IsDBNull(costIndex) && TryParseDecimal(row.GetString(costIndex), out var costParsed))
                cost = costParsed;
            result.Add(new FileRow(identifier, value, fifo, location, ou, count, variant, serial, cost));
        }
        return result;
    }

    /// <summary>
    /// The extension check ignores case, so ".XLSX" also selects the Excel reader. Excel files are
    /// always read with a header row and ignore characterSet. Text files have their delimiter and
    /// header presence detected by FileSniffer first.
    /// </summary>
    private static IFileDataSource OpenSource(string filePath, string characterSet)
    {
        var extension = Path.GetExtension(filePath).ToLowerInvariant();
        if (extension is ".xlsx" or ".xls")
        {
            return new ExcelFileDataSource(new FileDataSourceOptions
            {
                FilePath = filePath,
                FirstRowIsHeader = true
            });
        }

        var sniffed = FileSniffer.Sniff(filePath, 0, characterSet);
        return new CsvFileDataSource(new FileDataSourceOptions
        {
            FilePath = filePath,
            Delimiter = sniffed.Delimiter,
            FirstRowIsHeader = sniffed.FirstRowIsHeader,
            CharacterSet = characterSet
        });
    }

    /// <summary>
    /// Both sides are trimmed and compared without regard to case. If headers are duplicated, the
    /// first match wins. The method returns -1 when no header matches.
    /// </summary>
    private static int IndexOf(IReadOnlyList<string> columns, string name)
    {
        for (var i = 0; i < columns.Count; i++)
            if (string.Equals(columns[i]?.Trim(), name?.Trim(), StringComparison.OrdinalIgnoreCase))
                return i;
        return -1;
    }

    private static string? NullIfBlank(string? s) => string.IsNullOrWhiteSpace(s) ? null : s!.Trim();

    /// <summary>
    /// On failure the out value is left at 0 and the method returns false. NumberStyles.Any also
    /// accepts currency symbols and parentheses, so "(12)" parses as -12.
    /// </summary>
    private static bool TryParseDecimal(string? raw, out decimal value)
    {
        value = 0;
        if (string.IsNullOrWhiteSpace(raw))
            return false;
        var s = raw.Trim();
        // Text with a comma and no dot is tried as da-DK first, so "1,234" parses as the Danish
        // 1,234. Otherwise invariant culture is tried first, and only text that fails invariant
        // parsing, such as "1.234,56", falls back to da-DK.
        var commaDecimal = s.Contains(',') && !s.Contains('.');
        // Worked example: "1,234.5" contains a dot, so the da-DK first try is skipped and
        // invariant culture gives 1234.5. For "1.234,56", invariant parsing fails because a group
        // separator appears after the decimal point, so da-DK gives 1234.56.
        return (commaDecimal && decimal.TryParse(s, NumberStyles.Any, CultureInfo.GetCultureInfo("da-DK"), out value))
               || decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value)
               || decimal.TryParse(s, NumberStyles.Any, CultureInfo.GetCultureInfo("da-DK"), out value);
    }

    /// <summary>
    /// The output is written next to the source file as "&lt;name&gt;_fifo_analyse.csv", and an
    /// existing file with that name is overwritten. If the source's folder does not exist, the file
    /// goes to the user's Documents folder instead. The full path is returned.
    /// </summary>
    private static string WriteResultCsv(string sourcePath, IReadOnlyList<StockValueRow> rows)
    {
        var directory = Path.GetDirectoryName(Path.GetFullPath(sourcePath));
        if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            directory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        var baseName = Path.GetFileNameWithoutExtension(sourcePath) + "_fifo_analyse.csv";
        var path = Path.Combine(directory, baseName);
        var culture = CultureInfo.GetCultureInfo("da-DK");

        var builder = new System.Text.StringBuilder();
        builder.AppendLine("Varenummer;Lagerlokation;Org. enhed;Produktnavn;Lagerværdi (fil);Lagerværdi (API);Fifo lagerværdi;Diff;DiffPct;Note");
        // Numeric cells are not escaped because da-DK "N2" output such as "1.234,56" never
        // contains a semicolon or a quote. Null values become empty cells.
        foreach (var r in rows)
        {
            builder.AppendLine(string.Join(';',
                Escape(r.Identifier),
                Escape(r.Location),
                Escape(r.OrganizationalUnit),
                Escape(r.ProductName),
                r.FileValue.ToString("N2", culture),
                r.ApiStockValue.HasValue ? r.ApiStockValue.Value.ToString("N2", culture) : "",
                r.FifoValue.HasValue ? r.FifoValue.Value.ToString("N2", culture) : "",
                r.Diff.HasValue ? r.Diff.Value.ToString("N2", culture) : "",
                r.DiffPercent.HasValue ? r.DiffPercent.Value.ToString("N1", culture) : "",
                Escape(r.Note)));
        }

        // The UTF-8 encoder is created to emit a byte-order mark, which lets spreadsheet programs
        // detect the encoding of the Danish header letters.
        File.WriteAllText(path, builder.ToString(), new System.Text.UTF8Encoding(true));
        return path;
    }

    /// <summary>
    /// A value containing a semicolon or a quote is wrapped in quotes, and each inner quote is
    /// doubled, so a"b becomes "a""b". A null value becomes an empty cell.
    /// </summary>
    private static string Escape(string? value)
    {
        var s = value ?? "";
        return s.Contains(';') || s.Contains('"') ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
    }

    /// <summary>
    /// Builds a result in which every count is zero, every collection is empty and only the message
    /// carries information.
    /// </summary>
    private static StockValueAnalysisResult Error(string message) =>
        new(null, 0, 0, 0, 0, 0, 0, Array.Empty<string>(), Array.Empty<StockValueRow>(), Array.Empty<DiffBucket>(), message);

    /// <summary>
    /// Rows without a Diff are left out, and the sign of each Diff is dropped. Each bucket reports
    /// its count, its sum rounded to two decimals, and how many differences reach at least its
    /// lower bound. Example: the differences 2.5 and -1 both fall into the lowest bucket with sum
    /// 3.50, so its aboveThreshold is 2, while the bucket starting at 3 has an aboveThreshold of 0.
    /// </summary>
    private static IReadOnlyList<DiffBucket> BuildDiffDistribution(IReadOnlyList<StockValueRow> ordered)
    {
        var absDiffs = ordered
            .Where(r => r.Diff.HasValue)
            .Select(r => Math.Abs(r.Diff!.Value))
            .ToList();

        // The bands run from highest to lowest. Each band's lower bound is reused as the exclusive
        // upper bound of the band above it, so a difference exactly on a boundary belongs to the
        // higher band.
        var ranges = new (string Label, decimal Lower, decimal? UpperExclusive)[]
        {
            ("≥ 10.000 kr", MaxUnpostedToScan, null),
            ("1.000–10.000 kr", 1000, MaxUnpostedToScan),
            ("100–1.000 kr", MovementsPageSize, 1000),
            ("3–100 kr", 3, MovementsPageSize),
            ("< 3 kr (bagatel — ignoreres)", 0, 3),
        };

        return ranges.Select(b =>
        {
            var inBucket = absDiffs.Where(d => d >= b.Lower && (b.UpperExclusive is null || d < b.UpperExclusive)).ToList();
            var aboveThreshold = absDiffs.Count(d => d >= b.Lower);
            return new DiffBucket(b.Label, inBucket.Count, Math.Round(inBucket.Sum(), 2), aboveThreshold);
        }).ToList();
    }

    private static readonly DateTimeOffset SettlementRecalcCutoff = new(2026, 1, 1, 0, 0, 0, TimeSpan.Zero);

    /// <summary>
    /// ExternalReference takes priority over Appendix.Source. The result is null only when neither
    /// of them provides a source type.
    /// </summary>
    internal static string? GetSourceType(Qualara.Inventory.Web.ServiceClients.StockEntry e) => e.ExternalReference?.SourceType ?? e.Appendix?.Source?.SourceType;
    /// <summary>
    /// A null source type becomes an empty string here, so the check returns false instead of
    /// throwing. The match is a case-insensitive substring test.
    /// </summary>
    internal static bool IsPurchaseInvoice(Qualara.Inventory.Web.ServiceClients.StockEntry e) => (GetSourceType(e) ?? "").Contains("PurchaseInvoice", StringComparison.OrdinalIgnoreCase);
    // Varenøgle med variant/serienummer og org. enhed, adskilt af Unit Separator.
    private static string BuildRowKey(FileRow r)
    {
        const char d = '\u001F';
        // Only the identifier is upper-cased, so identifiers match regardless of case, while
        // variant, serial and organisational unit must match exactly. Null and empty values
        // produce the same key segment.
        return $"{r.Identifier.ToUpperInvariant()}{d}{r.Variant ?? ""}{d}{r.Serial ?? ""}{d}{r.OrganizationalUnit ?? ""}";
    }
}
