using Qualara.SyncTool.DataProviders;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Checks that every distinct value in one source file's column has a matching value
/// in a reference file's column, so a referential problem can be caught before the
/// dependent file is imported and the reference file would fail instead.
/// </summary>
public static class ReferenceValidator
{
    /// <summary>Upper bound on distinct values collected per file, to keep memory bounded on very large files.</summary>
    private const int MaxDistinctValues = 200_000;

    /// <summary>How many missing example values to include in the result.</summary>
    private const int MissingSampleSize = 25;

    public static ReferenceValidationResult Validate(string dependentFile, string dependentColumn, string referenceFile, string referenceColumn)
    {
        // Counts are kept for the dependent side only, so missing values can be ranked by rows
        // affected.
        var dependentCounts = ReadColumnValueCounts(dependentFile, dependentColumn);
        var referenceValues = ReadDistinctColumnValues(referenceFile, referenceColumn);

        // Most-used missing values first: with a growing customer set, one systematically
        // missing group (e.g. a subsidiary's "PA #" customers) can affect hundreds of job
        // lines, and a flat sample of singletons understates it.
        var missingAll = dependentCounts.Keys
            .Where(value => !referenceValues.Contains(value))
            .OrderByDescending(value => dependentCounts[value])
            .ToList();
        // Ties in count keep first-occurrence order, because OrderByDescending is a stable sort.
        var sample = missingAll.Take(MissingSampleSize).ToList();
        return new ReferenceValidationResult(
            dependentFile,
            dependentColumn,
            referenceFile,
            referenceColumn,
            dependentCounts.Count,
            missingAll.Count,
            sample,
            false,
            null,
            MissingRows: missingAll.Sum(value => dependentCounts[value]),
            MissingSampleRows: sample.Select(value => dependentCounts[value]).ToList());
    }

    /// <summary>
    /// Reads the distinct non-empty values of <paramref name="columnName"/> from a CSV or
    /// Excel file, for use as a reference set. Values are matched case-insensitively with
    /// surrounding whitespace ignored.
    /// </summary>
    public static HashSet<string> ReadDistinctColumnValues(string filePath, string columnName) =>
        new(ReadColumnValueCounts(filePath, columnName).Keys, StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Like <see cref="ReadDistinctColumnValues"/>, but also counts how many rows of the
    /// file carry each value (dictionary order: first occurrence). Empty values are not
    /// counted. The distinct count keeps the <see cref="MaxDistinctValues"/> cap; rows of
    /// already-seen values keep being counted past it.
    /// </summary>
    public static Dictionary<string, int> ReadColumnValueCounts(string filePath, string columnName)
    {
        var info = FileSniffer.Sniff(filePath);
        var options = new FileDataSourceOptions
        {
            FilePath = filePath,
            Delimiter = info.Delimiter,
            FirstRowIsHeader = info.FirstRowIsHeader
        };

        using IFileDataSource source = string.Equals(info.FileType, "Excel", StringComparison.OrdinalIgnoreCase)
            ? new ExcelFileDataSource(options)
            : new CsvFileDataSource(options);

        var columns = source.GetColumns();
        // The first header that matches case-insensitively wins. An unknown column returns an
        // empty dictionary rather than throwing, so Validate reports zero missing values.
        var columnIndex = -1;
        for (var i = 0; i < columns.Count; i++)
        {
            if (string.Equals(columns[i], columnName, StringComparison.OrdinalIgnoreCase))
            {
                columnIndex = i;
                break;
            }
        }

        // Case-insensitive keys merge "abc" and "ABC" into one count, keyed by the spelling seen
        // first.
        var counts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        if (columnIndex < 0)
        {
            return counts;
        }

        foreach (var record in source.StreamRows())
        {
            if (record.IsDBNull(columnIndex))
            {
                continue;
            }

            var raw = record.GetString(columnIndex)?.Trim();
            if (string.IsNullOrEmpty(raw))
            {
                continue;
            }

            if (counts.TryGetValue(raw, out var existing))
            {
                counts[raw] = existing + 1;
            }
            else if (counts.Count < MaxDistinctValues)
            {
                counts[raw] = 1;
            }
        }

        return counts;
    }
}
