using System.Text.Json;

using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// What the checks for a plan found: file, exclusion and wish counts, the plan's problems,
/// the per-file and per-check results, and the tables and wishes the plan does not address.
/// </summary>
public sealed record PlanCheck(
    string Company,
    int Files,
    int Excluded,
    int Wishes,
    int ChecksInPlan,
    int ProblemCount,
    IReadOnlyList<string> PlanProblems,
    IReadOnlyList<PlanFileCheck> FileChecks,
    IReadOnlyList<CheckResult> Checks,
    int UnaddressedTables,
    IReadOnlyList<TableSummary> Unaddressed,
    int UncoveredWishes)
{
}
