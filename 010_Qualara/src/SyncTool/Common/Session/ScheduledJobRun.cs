/*
 * Immutable snapshot of a scheduled job run, with an optional state history.
 */
using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Common.Session;

/// <summary>
/// History defaults to null, and record equality compares that list by reference rather than by its
/// contents.
/// </summary>
public sealed record ScheduledJobRun(
    string RunId,
    string State,
    DateTime? At,
    string? Result,
    string? Error,
    IReadOnlyList<ScheduledJobRunState>? History = null);
