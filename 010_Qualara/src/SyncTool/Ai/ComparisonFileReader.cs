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
