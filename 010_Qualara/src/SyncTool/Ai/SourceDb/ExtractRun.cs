using System.Text.Json;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// A run that happened: where it wrote, the manifest, per-file rows, timings and errors, the
/// acceptance checks, and the files missing from the folder.
/// </summary>
public sealed record ExtractRunResult(
    string Folder,
    string Manifest,
    int Files,
    int Failed,
    long Rows,
    double Seconds,
    IReadOnlyList<ExtractRunFile> FileResults,
    IReadOnlyList<CheckResult> Checks,
    IReadOnlyList<string> MissingInFolder,
    IReadOnlyList<ImportRuleFinding>? ImportFindings = null,
    IReadOnlyDictionary<string, IReadOnlyList<string>>? Fixes = null);

public sealed record ExtractRunFile(string FileName, long Rows, double Seconds, string? Error);

/// <summary>
/// The acceptance checks of the plan, evaluated against the database — the contract of the
/// extract. A check without a figure is not a check, so what was verified is printed with
/// what was found.
/// </summary>
public static class CheckEvaluation
{
    /// <summary>Half a cent: measured and expected figures are compared at cent precision.</summary>
    public const decimal Tolerance = 0.005m;

    public static CheckResult Evaluate(ExtractCheck check, decimal? actual, string? cutoff = null)
    {
        // Rounding to six places and dividing by 1.000000m makes the decimal's scale exactly six.
        // For example, 12.5 becomes 12.500000, so every printed figure has the same number of
        // places.
        var value = actual is null ? (decimal?)null : Math.Round(actual.Value, 6) / 1.000000m;
        // A check names the cutoff it was written against — one figure per period, so a plan whose
        // period has moved says so instead of failing on the old number.
        if (check.ForCutoff is { } forCutoff && cutoff is not null && forCutoff != cutoff)
            return new CheckResult(check.Name, value, check.Expected, null,
                $"{check.Name}: the expected figure is for {forCutoff}, the plan's cutoff is {cutoff} — " +
                $"get the customer's figure for {cutoff} and update the check.",
                check.File, check.Column);
        return new CheckResult(check.Name, value, check.Expected,
            check.Expected is { } expected && value is { } measured
                ? Math.Abs(measured - expected) <= Tolerance
                : null,
            null, check.File, check.Column);
    }

    public static CheckResult Failed(ExtractCheck check, string error) =>
        new(check.Name, null, check.Expected, false, error, check.File, check.Column);

    /// <summary>One line per acceptance check the measured figures fall short of.</summary>
    public static IEnumerable<string> Differences(IEnumerable<CheckResult> checks) =>
        checks.Where(it => it.Matches == false).Select(it => it.Error ??
            $"{it.Name}: database {it.Actual} ≠ expected {it.Expected} " +
            $"(difference {it.Actual - it.Expected})");
}
