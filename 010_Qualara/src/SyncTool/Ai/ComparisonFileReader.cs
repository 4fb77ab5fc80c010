using System.Globalization;
using System.Text.RegularExpressions;
using CsvHelper;
using CsvHelper.Configuration;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Reads the comparison and process files a sync run writes (see ModelController.OpenCompareFile).
/// </summary>
public static class ComparisonFileReader
{
    private const int MaxIssues = 20;

    /// <summary>
    /// The rows of a comparison file counted per Status, with the first <see cref="MaxIssues"/> error and warning rows.
    /// The file is ';'-separated with a header (IsNew;Status;ModifiedInfo;Warning;Error;Identifier;...).
    /// </summary>
    public static ComparisonReport Read(string filePath)
    {
        using var reader = new StreamReader(filePath);
        using var csv = new CsvReader(reader, new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = ";", BadDataFound = null, MissingFieldFound = null });
        csv.Read();
        csv.ReadHeader();
        var statusCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        var errors = new List<ComparisonRowIssue>();
        var warnings = new List<ComparisonRowIssue>();
        int rows = 0, errorCount = 0, warningCount = 0;
        while (csv.Read())
        {
            rows++;
            var status = csv.GetField("Status") ?? "";
            statusCounts[status] = statusCounts.GetValueOrDefault(status) + 1;
            var identifier = csv.GetField("Identifier") ?? "";
            if (csv.GetField("Error") is { Length: > 0 } error && errorCount++ < MaxIssues)
                errors.Add(new ComparisonRowIssue(identifier, error));
            if (csv.GetField("Warning") is { Length: > 0 } warning && warningCount++ < MaxIssues)
                warnings.Add(new ComparisonRowIssue(identifier, warning));
        }
        return new ComparisonReport(filePath, rows, statusCounts, errorCount, errors, warningCount, warnings);
    }

    /// <summary>
    /// The identifiers the process files of the action (its localized name) created - rows marked new and Persisted -,
    /// read until <paramref name="max"/> of them are found.
    /// </summary>
    public static IReadOnlyList<string> CreatedEarlier(IEnumerable<string> processFiles, string action, int max)
    {
        var created = new List<string>();
        foreach (var row in processFiles.Where(it => string.Equals(ActionOf(Path.GetFileName(it)), action, StringComparison.OrdinalIgnoreCase)).SelectMany(Rows))
        {
            if (created.Count >= max) break;
            if (IsCreated(row)) created.Add(row["Identifier"]);
        }
        return created;
    }

    /// <summary>
    /// Per import, the identifiers Sapera has that the source did not bring ("Couldn't resolve destination identifier X
    /// in source list"), minus those another run of the same import created.
    /// </summary>
    public static IReadOnlyList<SaperaOnlyGroup> SaperaOnly(IEnumerable<string> processFiles)
    {
        var groups = new List<SaperaOnlyGroup>();
        foreach (var files in processFiles.GroupBy(it => ActionOf(Path.GetFileName(it))).Where(it => it.Key != null).OrderBy(it => it.Key))
        {
            var rows = files.SelectMany(Rows).ToList();
            var created = rows.Where(IsCreated).Select(it => it["Identifier"]).ToHashSet(StringComparer.OrdinalIgnoreCase);
            var only = rows.Select(it => NotInSource.Match(it.GetValueOrDefault("Warning") ?? "")).Where(it => it.Success)
                .Select(it => it.Groups[1].Value).Where(it => !created.Contains(it))
                .Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(it => it, StringComparer.OrdinalIgnoreCase).ToList();
            if (only.Count > 0) groups.Add(new SaperaOnlyGroup(files.Key!, only));
        }
        return groups;
    }

    /// <summary>
    /// What a dry run's comparison file would change in rows Sapera already has: those an earlier run of the import
    /// created (ours) apart from Sapera's own, rows without a name and identifiers the file holds more than once.
    /// </summary>
    public static ExistingRowChanges ExistingChanges(string compareFile, IEnumerable<string> processFiles)
    {
        var rows = Rows(compareFile).ToList();
        var ours = CreatedEarlier(processFiles, ActionOf(Path.GetFileName(compareFile)) ?? "", int.MaxValue).ToHashSet(StringComparer.OrdinalIgnoreCase);
        var changed = rows.Where(it => string.Equals(it.GetValueOrDefault("Status"), "Modified", StringComparison.OrdinalIgnoreCase)).ToList();
        var saperaOwn = changed.Where(it => !ours.Contains(it["Identifier"])).ToList();
        var emptyName = rows.Where(it => (it.ContainsKey("DisplayName") || it.ContainsKey("Name"))
            && string.IsNullOrWhiteSpace(it.GetValueOrDefault("DisplayName")) && string.IsNullOrWhiteSpace(it.GetValueOrDefault("Name"))).ToList();
        var duplicates = rows.GroupBy(it => it["Identifier"], StringComparer.OrdinalIgnoreCase).Where(it => it.Count() > 1).Select(it => it.Key).ToList();
        return new ExistingRowChanges(rows.Count, changed.Count - saperaOwn.Count, saperaOwn.Count,
            saperaOwn.Take(MaxIssues).Select(it => $"{it["Identifier"]}: {it.GetValueOrDefault("ModifiedInfo")}").ToList(),
            emptyName.Count, emptyName.Take(MaxIssues).Select(it => it["Identifier"]).ToList(),
            duplicates.Count, duplicates.Take(MaxIssues).ToList());
    }

    private static readonly Regex NotInSource = new(@"^Couldn't resolve destination identifier (.*) in source list$");

    private static bool IsCreated(IReadOnlyDictionary<string, string> row) =>
        string.Equals(row.GetValueOrDefault("IsNew"), "true", StringComparison.OrdinalIgnoreCase) && row.GetValueOrDefault("Status") == "Persisted";

    /// <summary>The rows of a comparison or process file, each by column name.</summary>
    private static IEnumerable<Dictionary<string, string>> Rows(string filePath)
    {
        using var reader = new StreamReader(filePath);
        using var csv = new CsvReader(reader, new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = ";", BadDataFound = null, MissingFieldFound = null });
        if (!csv.Read()) yield break;
        csv.ReadHeader();
        var header = csv.HeaderRecord!;
        while (csv.Read())
        {
            var row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (var i = 0; i < header.Length; i++) row.TryAdd(header[i], csv.GetField(i) ?? "");
            row.TryAdd("Identifier", "");
            yield return row;
        }
    }

    /// <summary>
    /// The action name in a file name "Process_{step}_{platform}_{tenant}_{unit}_{action}_{ddMMyy}_{hhmmss}_{counter}[_{label}].csv";
    /// null for any other name.
    /// </summary>
    public static string? ActionOf(string fileName)
    {
        var parts = Path.GetFileNameWithoutExtension(fileName).Split('_');
        if (parts.Length < 9 || parts[0] is not ("Process" or "Compare"))
            return null;
        // The action may hold underscores itself, so it runs up to the date and time parts.
        for (var end = 6; end + 1 < parts.Length; end++)
        {
            if (Regex.IsMatch(parts[end], @"^\d{6}$") && Regex.IsMatch(parts[end + 1], @"^\d{6}$"))
                return string.Join("_", parts[5..end]);
        }
        return null;
    }
}
