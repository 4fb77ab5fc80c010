/*
 * Holds a resolved SQL target that builds bracket-quoted table names, plus immutable records for a
 * health-check report: samples nest in per-check groups, and groups nest in the report alongside
 * the skipped names.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Config;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Resolved SQL target: connection string + the Platform, Branch and Schema used
/// in the [Qualara#Platform#Branch#Module].[Schema].[Table] naming convention.
/// </summary>
public sealed record SaperaSqlTarget(string ConnectionString, string Platform, string Branch, string Schema)
{
    /// <summary>
    /// With Platform P, Branch B, Schema dbo, module M and table T, this yields
    /// [Qualara#P#B#M].[dbo].[T].
    /// </summary>
    public string Table(string module, string table) => $"[Qualara#{Quote(Platform)}#{Quote(Branch)}#{Quote(module)}].[{Quote(Schema)}].[{Quote(table)}]";

    /// <summary>
    /// Doubling each ] keeps a part from closing its bracket early; a null part stays null and
    /// interpolates as empty.
    /// </summary>
    private static string Quote(string part) => part?.Replace("]", "]]");
}

public sealed record HealthCheckSample(
    string OrganizationalUnit, string Problem, string Related1, string Related2,
    string Remark, decimal? ImpactAmount);

public sealed record HealthCheckGroup(
    string CheckName, string Category, int? Prio, int Count, decimal? ImpactAmount,
    string FixHint, IReadOnlyList<HealthCheckSample> Samples);

public sealed record HealthCheckReport(
    bool Ran, string Message, string? Platform, string? Schema, string? Tenant,
    DateTime? At, int FindingCount,
    IReadOnlyList<HealthCheckGroup> Checks, IReadOnlyList<string> Skipped,
    string? MissingSetting = null);
