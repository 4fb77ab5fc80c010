/*
 * Immutable record of one failed run of a recurring job, with its later success time and whether
 * it failed again.
 */
using System;

namespace Qualara.SyncTool.Common.Session;

public sealed record FailedRun(
    string RunId,
    string RecurringJobId,
    string? DefinitionFile,
    string? ValueSetName,
    DateTime? FailedAt,
    string? Error,
    DateTime? LaterSucceededAt,
    bool FailedAgain);
