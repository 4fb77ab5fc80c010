namespace Qualara.SyncTool.Ai;

/// <summary>
/// Account listing from a lookup; when LookupFailed is true, Accounts may not reflect the chart and
/// Error carries the reason if one was given.
/// </summary>
public sealed record ChartOfAccountsListing(
    IReadOnlyList<ChartAccountInfo> Accounts,
    bool LookupFailed,
    string? Error = null);

/// <summary>
/// One account: its number, name, kind and the groups it belongs to.
/// </summary>
public sealed record ChartAccountInfo(int Number, string Name, string Kind, IReadOnlyList<string> Groups);

/// <summary>Outcome of a dry run: summary, errors and warnings, whether rows were sampled,
/// and the optional existing-row report and location (step, file, row count).</summary>
public sealed record DryRunResult(
    bool Ok,
    string Summary,
    IReadOnlyList<string> Errors,
    IReadOnlyList<string> Warnings,
    bool Sampled,
    int? SampleRowLimit,
    ExistingRowChanges? Existing = null,
    string? Step = null,
    string? FilePath = null,
    int? Rows = null);

/// <summary>Report over the existing rows of a file or step: changed rows, rows with an
/// empty name and duplicate rows, each with a sample.</summary>
public sealed record ExistingRowChanges(
    int Rows,
    int OursChanged,
    int SaperaOwnChanged,
    IReadOnlyList<string> SaperaOwnSample,
    int EmptyName,
    IReadOnlyList<string> EmptyNameSample,
    int Duplicates = 0,
    IReadOnlyList<string>? DuplicateSample = null);

/// <summary>
/// Outcome of recording a deviation: the decisions file written to and the line noted.
/// </summary>
public sealed record NoteDeviationResult(string DecisionsFile, string Line);
