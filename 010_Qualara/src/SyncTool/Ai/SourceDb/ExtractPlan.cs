using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// The extract plan: the source and brief, the files to write, the tables left out and why
/// (<see cref="T:Qualara.SyncTool.Ai.SourceDb.ExtractExclusion"/>), the wishes with the files that cover each
/// (<see cref="T:Qualara.SyncTool.Ai.SourceDb.ExtractWish"/>), the acceptance checks and the runbook.
/// </summary>
public sealed class ExtractPlan
{
    public int Version { get; init; } = 1;

    public string? Company { get; init; }

    public ExtractSource Source { get; init; } = new();
    public ExtractBrief Brief { get; init; } = new();

    /// <summary>
    /// Where the run writes. Set at run time rather than kept fixed in the plan.
    /// </summary>
    public string? OutputFolder { get; set; }

    /// <summary>
    /// Null and the run is the plain extract: plan in, files out. With it, the run also works
    /// toward the conversion targets it names.
    /// </summary>
    public ExtractConversion? Conversion { get; init; }
    public List<ExtractFile> Files { get; init; } = new();
    public List<ExtractExclusion> Excluded { get; init; } = new();
    public List<ExtractWish> Wishes { get; init; } = new();
    public List<ExtractCheck> Checks { get; init; } = new();
    public List<ExtractRunbookItem> Runbook { get; init; } = new();

    /// <summary>
    /// Web defaults make property names camelCase and case-insensitive on read, so "cutoffDate" in
    /// the JSON binds to CutoffDate. Nulls are dropped when written, and the relaxed encoder leaves
    /// non-ASCII text and characters such as '&lt;' and '&amp;' unescaped in the saved plan.
    /// </summary>
    public static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    public const string FileExtension = ".extract.json";

    /// <summary>
    /// A JSON document of just "null" deserializes to null. It is turned into an exception here so
    /// callers never receive a null plan.
    /// </summary>
    public static ExtractPlan Parse(string json) =>
        JsonSerializer.Deserialize<ExtractPlan>(json, JsonOptions)
        ?? throw new InvalidDataException("The extract plan is empty.");

    public string ToJson() => JsonSerializer.Serialize(this, JsonOptions);

    /// <summary>
    /// Everything wrong with the plan — the plan-level problems first, then each file's,
    /// prefixed with its file name.
    /// </summary>
    public IReadOnlyList<string> CheckShape()
    {
        var problems = new List<string>();
        problems.AddRange(CheckPlanLevel());
        foreach (var file in Files)
            problems.AddRange(file.CheckShape().Select(it => $"{file.FileName}: {it}"));
        return problems;
    }

    /// <summary>Problems of the plan as a whole: source, duplicate file names, uncovered wishes,
    /// unexplained exclusions, checks, dates in the brief, the runbook and the conversion targets.</summary>
    public IEnumerable<string> CheckPlanLevel()
    {
        if (string.IsNullOrWhiteSpace(Source.Server) || string.IsNullOrWhiteSpace(Source.Database))
            yield return "source: server and database are required.";

        if (Files.Count == 0)
            yield return "files: the plan has no files.";

        // File names are compared ignoring case, because "Orders.csv" and "orders.csv" would be
        // the same file on a case-insensitive file system. The same comparer is used for every
        // name lookup below.
        foreach (var duplicate in Files.GroupBy(it => it.FileName, StringComparer.OrdinalIgnoreCase)
                     .Where(it => it.Count() > 1))
            yield return $"{duplicate.Key}: the file name is used {duplicate.Count()} times.";

        var fileNames = Files.Select(it => it.FileName).ToHashSet(StringComparer.OrdinalIgnoreCase);

        foreach (var wish in Wishes)
        {
            foreach (var mentioned in wish.Files.Where(it => !fileNames.Contains(it)))
                yield return $"wish '{wish.Wish}': no file '{mentioned}' in the plan.";

            // A wish with no files still passes if its note explains why. Only a wish with neither
            // files nor a note counts as uncovered.
            if (wish.Files.Count == 0 && string.IsNullOrWhiteSpace(wish.Note))
                yield return $"wish '{wish.Wish}': not covered — name its files, or say in note why there are none (not found after searching X, agreed to leave out, …).";
        }

        foreach (var exclusion in Excluded.Where(it => string.IsNullOrWhiteSpace(it.Reason)))
            yield return $"excluded '{exclusion.Table}': give the reason.";

        foreach (var check in Checks)
        {
            if (string.IsNullOrWhiteSpace(check.Name))
                yield return "a check has no name.";
            // A null verdict means the guard accepted the query. Any other value is the reason it
            // was refused.
            var verdict = SqlSelectGuard.Check(check.Query);
            if (verdict is not null)
                yield return $"check '{check.Name}': {verdict}";
        }

        foreach (var (label, date) in new (string, string?)[]
                 {
                     ("cutoffDate", Brief.CutoffDate),
                     ("fiscalYearStart", Brief.FiscalYearStart),
                     ("loadedUntil", Brief.LoadedUntil),
                 })
        {
            // Empty dates are optional and allowed. A date that is given must match yyyy-MM-dd
            // exactly, so "2024-1-5" is rejected.
            if (!string.IsNullOrWhiteSpace(date)
                && !DateOnly.TryParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out _))
                yield return $"brief.{label}: '{date}' must be yyyy-MM-dd.";
        }

        foreach (var item in Runbook)
        {
            if (string.IsNullOrWhiteSpace(item.Do))
                yield return "a runbook item has no 'do'.";
            // Before and After may name either a file's name or something a file produces. Null
            // entries are skipped, so an item with neither set is never reported.
            foreach (var named in new[] { item.Before, item.After }.OfType<string>()
                         .Where(it => !Files.Any(f =>
                             f.Produces(it) || string.Equals(f.FileName, it, StringComparison.OrdinalIgnoreCase))))
                yield return $"runbook '{item.Do}': no file '{named}' in the plan.";
        }

        // A plan without a conversion has no targets to check.
        foreach (var target in Conversion?.Targets ?? [])
            if (string.IsNullOrWhiteSpace(target.Name) || string.IsNullOrWhiteSpace(target.Platform)
                || string.IsNullOrWhiteSpace(target.Tenant))
                yield return $"conversion target '{target.Name}': name, platform and tenant are required.";
    }

    /// <summary>
    /// Whether a file name is safe wherever it is put — ends in '.csv', holds no path separator,
    /// colon or invalid character, and has no surrounding spaces.
    /// </summary>
    public static bool IsPlainFileName(string fileName) =>
        !string.IsNullOrWhiteSpace(fileName)
        && fileName.EndsWith(".csv", StringComparison.OrdinalIgnoreCase)
        && fileName.IndexOfAny([.. Path.GetInvalidFileNameChars(), '/', '\\', ':']) < 0
        && fileName.Trim() == fileName;
}
