using System.Text;
using System.Text.Json;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// The card that travels with every extract: where it came from, when, under which plan, which files it produced,
/// and the results of the checks run against them. Stored as JSON next to the extracted files.
/// </summary>
public sealed record ExtractManifest(
    int Version,
    DateTime ExtractedAt,
    string Server,
    string Database,
    string Company,
    string PlanFile,                 // the plan the extract was cut by
    ExtractBrief Brief,
    string Format,                   // a prose description of the file format
    IReadOnlyList<ExtractedFile> Files,
    IReadOnlyList<CheckResult> Checks,
    IReadOnlyList<ExtractExclusion> Excluded,
    IReadOnlyList<ExtractWish> Wishes,
    IReadOnlyList<ExtractRunbookItem>? Runbook = null,
    IReadOnlyList<ImportRuleFinding>? Findings = null,
    ExtractConversion? Conversion = null)
{
    /// <summary>
    /// Fixed name, so a folder holds at most one card and each Write replaces the previous one.
    /// </summary>
    public const string FileName = "manifest.json";

    /// <summary>
    /// The description of the format every extracted file is written in.
    /// </summary>
    public const string FormatDescription = "CSV, separator ';', UTF-8 with BOM, header row, decimals with '.', dates yyyy-MM-dd (with time: yyyy-MM-dd HH:mm:ss), BC's blank date (1753-01-01) and blank texts empty, option fields as their text unless the column says otherwise.";

    public string Write(string folder)
    {
        var path = Path.Combine(folder, FileName);
        // Written as UTF-8 without a byte-order mark, unlike the CSV files described by
        // FormatDescription, which carry one. Uses the plan's shared serializer options so TryRead
        // parses it back the same way.
        File.WriteAllText(path, JsonSerializer.Serialize(this, ExtractPlan.JsonOptions), new UTF8Encoding(false));
        return path;
    }

    /// <summary>
    /// Reads the card back from a folder an extract previously wrote into (null if there is no card, or the file is
    /// not valid JSON).
    /// </summary>
    public static ExtractManifest? TryRead(string folder)
    {
        var path = Path.Combine(folder, FileName);
        // A missing card is an expected state, not an error.
        if (!File.Exists(path)) return null;
        // Only JsonException maps to null; I/O errors such as a locked or unreadable file, or the
        // file vanishing after the existence check, still propagate to the caller.
        try { return JsonSerializer.Deserialize<ExtractManifest>(File.ReadAllText(path), ExtractPlan.JsonOptions); }
        catch (JsonException) { return null; }
    }
}

/// <summary>
/// One cheap check's outcome.
/// </summary>
public sealed record CheckResult(string Name, decimal? Actual, decimal? Expected, bool? Matches, string? Error,
    string? File = null, string? Column = null);
