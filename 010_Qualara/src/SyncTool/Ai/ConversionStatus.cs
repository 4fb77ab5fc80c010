/*
 * Keeps a JSON log of conversion runs in the extract folder and turns the extract manifest plus
 * that log into a per-file status report for one tenant. Log rewrites the whole log on each call,
 * and Build reads the same file. Each manifest file gets a state. A file without an action is a
 * reference file. Otherwise the state comes from its latest logged run, or from the newest
 * matching tenant process file, or from whether any step recipes name it. The report also carries
 * state counts and the manifest's runbook as text lines.
 */
using System.Text.Json;
using Qualara.SyncTool.Ai.SourceDb;

namespace Qualara.SyncTool.Ai;

/// <summary>One executed conversion step, remembered in the extract folder.
/// The next extract is compared against this log.</summary>
public sealed record ConversionRun(DateTime At, string File, string StepLabel, string Action,
    string Tenant, string OrgUnit, bool Ok, string Summary,
    IReadOnlyDictionary<string, int> StatusCounts, int Errors,
    string? Phase = null, string? PeriodFrom = null, string? PeriodTo = null);

/// <summary>What one file of the manifest sits at: nothing (reference dataset),
/// imported, probably imported (an import ran before the log existed), or set up but not run.</summary>
public sealed record ConversionFileStatus(string File, string? SaperaAction, string State,
    IReadOnlyList<string> Steps, ConversionRun? LastRun, string? BeforeTheLog, long Rows = 0,
    string? Phase = null, DateTime? BeforeTheLogAt = null);

public static class ConversionStatus
{
    public const string RunLogFileName = "conversion_runs.json";

    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reading, so the log written by Log
    /// reads back in ReadLog with the same options.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web) { WriteIndented = true };

    /// <summary>Appends one run to the log in the extract folder.</summary>
    public static void Log(string folder, ConversionRun run)
    {
        var path = Path.Combine(folder, RunLogFileName);
        // Read-modify-write of the whole file: the existing runs are loaded, the new one is
        // appended, and everything is serialized again, so entries stay in append order.
        var runs = ReadLog(folder).ToList();
        runs.Add(run);
        // UTF8Encoding(false) writes the JSON without a byte-order mark.
        File.WriteAllText(path, JsonSerializer.Serialize(runs, JsonOptions), new System.Text.UTF8Encoding(false));
    }

    public static IReadOnlyList<ConversionRun> ReadLog(string folder)
    {
        var path = Path.Combine(folder, RunLogFileName);
        if (!File.Exists(path)) return Array.Empty<ConversionRun>();
        // A missing file, a JSON null or unparsable content all yield an empty list rather than an
        // exception.
        try { return JsonSerializer.Deserialize<List<ConversionRun>>(File.ReadAllText(path), JsonOptions) ?? new(); }
        catch (JsonException) { return Array.Empty<ConversionRun>(); }
    }

    /// <summary>Joins the manifest with the log. <paramref name="steps"/> are operator recipes
    /// (<see cref="ConversionCatalog.Steps"/>), <paramref name="localizedAction"/> names a tenant's
    /// own processes (<see cref="ConversionCatalog.LocalizeSaperaAction"/>).</summary>
    public static ConversionStatusReport Build(string folder, ExtractManifest manifest, string tenant,
        IReadOnlyList<(string File, string StepLabel)> steps, Func<string, string?> localizedAction,
        IReadOnlyList<string> tenantProcessFiles)
    {
        // Only runs for this tenant count, compared case-insensitively; runs of other tenants in
        // the same folder are ignored.
        var log = ReadLog(folder).Where(it => string.Equals(it.Tenant, tenant, StringComparison.OrdinalIgnoreCase)).ToList();

        var files = new List<ConversionFileStatus>();
        foreach (var file in manifest.Files)
        {
            if (file.SaperaAction is null)
            {
                files.Add(new(file.FileName, null, "no import (reference/control)", Array.Empty<string>(), null, null, file.Rows));
                continue;
            }

            var steplabels = steps.Where(it => string.Equals(it.File, file.FileName, StringComparison.OrdinalIgnoreCase))
                .Select(it => it.StepLabel ?? "").ToList();
            // The latest run by timestamp; on equal times the stable sort leaves the entry
            // appended last as the one picked.
            var lastRun = log.Where(it => string.Equals(it.File, file.FileName, StringComparison.OrdinalIgnoreCase))
                .OrderBy(it => it.At).LastOrDefault();

            string? beforeTheLog = null;
            DateTime? beforeTheLogAt = null;
            // True when a different manifest file with the same action has a step recipe or a
            // logged run for this tenant.
            var anyOtherRanThere = manifest.Files.Any(other =>
                other != file && string.Equals(other.SaperaAction, file.SaperaAction, StringComparison.OrdinalIgnoreCase)
                && (steps.Any(it => string.Equals(it.File, other.FileName, StringComparison.OrdinalIgnoreCase))
                    || log.Any(it => string.Equals(it.File, other.FileName, StringComparison.OrdinalIgnoreCase))));
            // Falls back to file timestamps only when nothing is logged for this file. Example:
            // files A and B share an action and only A has a step; B has no steps and A counts as
            // a sibling run, so B gets no timestamp guess. The candidate is the newest tenant
            // process file whose name maps to the localized action.
            if (lastRun is null && (steplabels.Count > 0 || !anyOtherRanThere) && localizedAction(file.SaperaAction) is { } action
                && tenantProcessFiles.Where(it => string.Equals(ComparisonFileReader.ActionOf(Path.GetFileName(it)), action, StringComparison.OrdinalIgnoreCase))
                    .Select(it => new FileInfo(it)).OrderBy(it => it.LastWriteTime).LastOrDefault() is { } candidate)
            {
                beforeTheLogAt = candidate.LastWriteTime;
                beforeTheLog = $"the import '{action}' ran {candidate.LastWriteTime:yyyy-MM-dd HH:mm} (before the run log; maybe from another file of the same import)";
            }

            // Precedence: a logged run wins over the timestamp guess, which wins over merely
            // having step recipes.
            var state = lastRun is not null ? (lastRun.Ok ? "imported" : "ran with errors")
                : beforeTheLog is not null ? "probably imported"
                : steplabels.Count > 0 ? "set up, not run"
                : "not set up";
            // A phase from the manifest wins; otherwise it is derived from the action.
            files.Add(new(file.FileName, file.SaperaAction, state, steplabels, lastRun, beforeTheLog, file.Rows, file.Phase ?? ConversionPhase.Of(null, file.SaperaAction), beforeTheLogAt));
        }

        var runbook = manifest.Runbook?.Select(it => (it.Before != null ? "før " + it.Before
                : it.After != null ? "efter " + it.After : "før importen") + ": " + it.Do
                + (it.Tool != null ? " [" + it.Tool + "]" : "")).ToList()
            ?? new List<string>();
        // Counts are keyed by the state strings chosen above, so a state with no files has no
        // entry.
        var counts = files.GroupBy(it => it.State).ToDictionary(it => it.Key, it => it.Count());
        return new ConversionStatusReport(folder, tenant, counts, files, runbook);
    }
}
