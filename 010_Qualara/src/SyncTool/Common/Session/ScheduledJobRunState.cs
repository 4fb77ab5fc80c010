/*
 * Immutable record of one state entry in a run's history.
 */
using System;

namespace Qualara.SyncTool.Common.Session;

public sealed record ScheduledJobRunState(
    string State,
    DateTime? At,
    string? Reason,
    string? Result,
    string? Error);
