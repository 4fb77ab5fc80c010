using System;

namespace Qualara.SyncTool.Common.Session;

/// <summary>
/// A scheduled job as shown read-only: cron, last and next run, and the
/// definition file and value set it runs with.
/// </summary>
public sealed record ScheduledJob(
    string JobId, string Cron, string? CronDescription, string State,
    DateTime? LastRun, DateTime? NextRun, string? DefinitionFile, string? ValueSetName, string? LastRunJobId = null);
