using Hangfire;
using Hangfire.Common;
using Hangfire.Storage;
using Hangfire.States;
using Hangfire.Storage.Monitoring;
using System.Linq.Expressions;
using System.Text.Json;
using System.Transactions;

namespace Qualara.SyncTool.Common.Session;

/// <summary>
/// Thin wrapper around the <see cref="JobStorage"/> that schedules / triggers / removes
/// recurring Hangfire jobs invoking <see cref="Model.PerformAction(string, string, IJobCancellationToken?)"/>.
/// </summary>
public sealed class ScheduleClient
{
    private readonly JobStorage _storage;

    public ScheduleClient(JobStorage storage)
    {
        _storage = storage;
    }

    public void ScheduleRecurringJob(string jobId, string definitionFile, string valueSetName, string cronExpression)
    {
        var definitionFile2 = definitionFile;
        var valueSet = valueSetName ?? string.Empty;

        using (SuppressAmbientTransaction())
        {
            var recurring = new RecurringJobManager(_storage);
            // The lambda is captured as an expression tree, so the locals are recorded as the
            // job's arguments; a null value set is stored as an empty string, which ValueSetsOf
            // and RunKey then treat as no value set.
            recurring.AddOrUpdate<Model>(jobId, m => m.PerformAction(definitionFile2, valueSet, null), cronExpression, JobOptions);
        }
    }

    public string EnqueueJobNow(string definitionFile, string valueSetName)
    {
        var definitionFile2 = definitionFile;
        var valueSet = valueSetName ?? string.Empty;

        DeleteFailedRuns(definitionFile2, valueSet);

        using (SuppressAmbientTransaction())
        {
            var client = new BackgroundJobClient(_storage);
            return client.Enqueue<Model>(m => m.PerformAction(definitionFile2, valueSet, null));
        }
    }

    // Queues one run that executes <paramref name="valueSetNames"/> together. The file's failed
    // runs are deleted first, whatever their value sets.
    public string EnqueueJobNow(string definitionFile, IReadOnlyList<string> valueSetNames)
    {
        var definitionFile2 = definitionFile;
        var valueSets = valueSetNames.ToArray();

        DeleteFailedRuns(definitionFile2, null);

        using (SuppressAmbientTransaction())
        {
            var client = new BackgroundJobClient(_storage);
            return client.Enqueue<Model>(m => m.PerformActionForValueSets(definitionFile2, valueSets, null));
        }
    }

    public void TriggerRecurringJob(string jobId)
    {
        // A trigger enqueues a run in the same shape schedule enqueues do, so a failed run of this
        // job's file and value set is stale by definition and is deleted first.
        var job = GetRecurringJobs().FirstOrDefault(it => it.Id == jobId)?.Job;
        if (job?.Args.ElementAtOrDefault(0) is string definitionFile)
        {
            DeleteFailedRuns(definitionFile, job.Args.ElementAtOrDefault(1) as string);
        }

        using (SuppressAmbientTransaction())
        {
            var recurring = new RecurringJobManager(_storage);
            recurring.Trigger(jobId);
        }
    }

    // Only a runId of a Model job belonging to this definition file (and, when named and the run
    // is a single-value-set run, this value set) is touched.
    // Deletes the failed runs for a file (and, when <paramref name="valueSetName"/> is given, for
    // that value set). Returns how many were deleted.
    public int DeleteFailedRuns(string definitionFile, string? valueSetName)
    {
        try
        {
            using (SuppressAmbientTransaction())
            {
                var monitoring = _storage.GetMonitoringApi();
                var failedRunIds = new List<string>();
                var total = monitoring.FailedCount();
                // Failed runs are read in pages of 500 up to the count taken before the loop; a
                // run that fails during the scan can shift the pages, so it may be missed or seen
                // twice.
                for (int from = 0; from < total; from += 500)
                {
                    foreach (var (runId, item) in monitoring.FailedJobs(from, 500))
                    {
                        var job = item?.Job;
                        // Runs of other job types, runs whose job cannot be loaded, and runs for
                        // another file are kept; the file comparison ignores case.
                        if (job == null
                            || job.Type != typeof(Model)
                            || !string.Equals(job.Args.ElementAtOrDefault(0) as string, definitionFile, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        // With no value set named, every failed run of the file matches. A
                        // multi-value-set run (PerformActionForValueSets) also matches whatever
                        // value set is named, since only single runs carry a comparable name.
                        if (!string.IsNullOrEmpty(valueSetName)
                            && job.Method.Name == nameof(Model.PerformAction)
                            && !string.Equals(job.Args.ElementAtOrDefault(1) as string, valueSetName, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        failedRunIds.Add(runId);
                    }
                }
                var client = new BackgroundJobClient(_storage);
                // ChangeState with an expected state of Failed only moves runs still failed at
                // this moment, so the count is of runs actually deleted, not of runs found.
                return failedRunIds.Count(runId => client.ChangeState(runId, new DeletedState(), FailedState.StateName));
            }
        }
        catch (Exception)
        {
            // Any storage failure is reported as zero deletions, so a rerun still gets enqueued.
            return 0;
        }
    }

    // The number of failed runs, for the schedule page's guard message.
    public long FailedRunCount()
    {
        using (SuppressAmbientTransaction())
        {
            return _storage.GetMonitoringApi().FailedCount();
        }
    }

    // The failed runs, with the details the page shows for each.
    //
    // A failed run is a historical fact. After the failure the job may have run again and
    // succeeded, but the failed row still stands. So a failed run is checked against what
    // happened to its file and value set afterwards — the job's last state from the recurring
    // job, every later run from the in-retention succeeded list — and one with a success behind
    // it is reported as superseded.
    public IReadOnlyList<FailedRun> ListFailedRuns(int max = 200)
    {
        using (SuppressAmbientTransaction())
        {
            using var connection = _storage.GetConnection();
            var monitoring = _storage.GetMonitoringApi();
            // Only the first max failed runs are checked, so a later failure beyond that window
            // does not mark an earlier one as overtaken.
            var failed = monitoring.FailedJobs(0, max)
                .Where(it => it.Value != null)
                .Select(it => (runId: it.Key, item: it.Value, key: RunKey(it.Value.Job)))
                .ToList();

            // The latest success per (file, value sets) key.
            var succeeded = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
            void Succeeded(string? key, DateTime? at)
            {
                if (key == null || at == null)
                {
                    return;
                }
                // Keeps the latest success per key; a later timestamp replaces an earlier one, an
                // equal one is left alone.
                if (!succeeded.TryGetValue(key, out var best) || best < at)
                {
                    succeeded[key] = at.Value;
                }
            }
            // A recurring job whose last run succeeded counts even when that run has already left
            // the succeeded list.
            foreach (var job in connection.GetRecurringJobs().Where(it => string.Equals(it.LastJobState, SucceededState.StateName, StringComparison.OrdinalIgnoreCase)))
            {
                Succeeded(RunKey(job.Job), job.LastExecution);
            }
            // Only the latest 1000 succeeded runs are consulted; an older success leaves the
            // failure unmarked.
            foreach (var (_, item) in monitoring.SucceededJobs(0, 1000))
            {
                Succeeded(RunKey(item?.Job), item?.SucceededAt);
            }
            return failed.Select(it =>
            {
                var at = it.item.FailedAt;
                // Only a success strictly after the failure counts; one at the same instant does
                // not supersede it.
                DateTime? supersededAt = it.key != null && at != null && succeeded.TryGetValue(it.key, out var success) && success > at ? success : null;
                // A failed run that is not the latest failure of its (file, value sets) is a
                // historical fact as well, even when nothing completed afterwards.
                var superseded = it.key != null && at != null
                    && failed.Any(other => other.key == it.key && other.item.FailedAt is { } otherAt && otherAt > at);
                // Times are converted to the schedule zone only here, after all comparisons were
                // made in UTC.
                return new FailedRun(it.runId, RecurringJobIdOf(connection, it.runId), it.item.Job?.Args.ElementAtOrDefault(0) as string,
                    ValueSetsOf(it.item.Job), ToScheduleTime(at), it.item.ExceptionMessage, ToScheduleTime(supersededAt), superseded);
            }).ToList();
        }
    }

    // The selected failed runs move out of the list without a retry. The per-run response says
    // which rows the delete actually changed — a run that has since left the failed state is left
    // alone.
    public int DeleteRuns(IEnumerable<string> runIds)
    {
        using (SuppressAmbientTransaction())
        {
            var client = new BackgroundJobClient(_storage);
            return runIds.Count(runId => client.ChangeState(runId, new DeletedState(), FailedState.StateName));
        }
    }

    // The case-folded (file, value sets) key a job's run carries: two runs with the same key are
    // re-runs of one another.
    private static string? RunKey(Job? job) => job is { Type: var type } && type == typeof(Model) && job.Args.ElementAtOrDefault(0) is string file
        ? $"{file.ToLowerInvariant()}|{ValueSetsOf(job)?.ToLowerInvariant()}"
        : null;

    private static string? ValueSetsOf(Job? job)
    {
        // The second argument is a string for single runs and a string array for multi-value-set
        // runs; an empty string yields null, which also sets the key's value-set part to empty.
        var args = job?.Args.ElementAtOrDefault(1);
        return args switch
        {
            string single when single.Length > 0 => single,
            IEnumerable<string> many => string.Join(", ", many),
            _ => null,
        };
    }

    private static string? RecurringJobIdOf(Hangfire.Storage.IStorageConnection connection, string runId)
    {
        try
        {
            // The recurring job id is stored as a JSON string parameter; a run without one, or one
            // whose lookup fails, is shown as not belonging to any recurring job.
            return FromJson(connection.GetJobParameter(runId, "RecurringJobId"));
        }
        catch (Exception)
        {
            return null;
        }
    }

    public void ChangeCron(string jobId, string cronExpression)
    {
        var existing = GetRecurringJobs().FirstOrDefault(it => it.Id == jobId)
            ?? throw new InvalidOperationException($"Recurring job '{jobId}' does not exist.");

        // TimeZone falls back to the connection's default on an update too, which is why the zone has to be
        // rewritten on every change, not only when the job is created.
        var job = existing.Job ?? throw new InvalidOperationException($"Recurring job '{jobId}' cannot be read here: {existing.LoadException?.Message}");

        using (SuppressAmbientTransaction())
        {
            var recurring = new RecurringJobManager(_storage);
            recurring.AddOrUpdate(jobId, job, cronExpression, JobOptions);
        }
    }

    public bool StopRun(string runId)
    {
        using (SuppressAmbientTransaction())
        {
            var client = new BackgroundJobClient(_storage);
            // A processing run is tried first, then an enqueued one; false means the run was in
            // neither state, for example already finished.
            return client.ChangeState(runId, new DeletedState(), ProcessingState.StateName)
                   || client.ChangeState(runId, new DeletedState(), EnqueuedState.StateName);
        }
    }

    public void RemoveRecurringJob(string jobId)
    {
        using (SuppressAmbientTransaction())
        {
            var recurring = new RecurringJobManager(_storage);
            recurring.RemoveIfExists(jobId);
        }
    }

    public List<RecurringJobDto> GetRecurringJobs()
    {
        using (SuppressAmbientTransaction())
        using (var connection = _storage.GetConnection())
        {
            return connection.GetRecurringJobs();
        }
    }

    public IReadOnlyList<ScheduledJob> ListJobs()
    {
        return ToScheduledJobs(GetRecurringJobs());
    }

    // The named jobs only.
    public IReadOnlyList<ScheduledJob> ListJobs(IReadOnlyCollection<string> jobIds)
    {
        // An empty id list returns no jobs without asking storage.
        if (jobIds.Count == 0)
        {
            return [];
        }
        using (SuppressAmbientTransaction())
        using (var connection = _storage.GetConnection())
        {
            return ToScheduledJobs(connection.GetRecurringJobs([.. jobIds]));
        }
    }

    private static IReadOnlyList<ScheduledJob> ToScheduledJobs(IEnumerable<RecurringJobDto> jobs) => jobs.Select(it => new ScheduledJob(
        it.Id,
        it.Cron,
        HangfireSchedulerController.GetCronDescription(it.Cron),
        it.LastJobState,
        ToScheduleTime(it.LastExecution),
        ToScheduleTime(it.NextExecution),
        it.Job?.Args.ElementAtOrDefault(0) as string,
        it.Job?.Args.ElementAtOrDefault(1) as string,
        it.LastJobId
    )).ToList();

    public ScheduledJobRun? GetRun(string runId)
    {
        JobDetailsDto? detail;
        using (SuppressAmbientTransaction())
        {
            detail = _storage.GetMonitoringApi().JobDetails(runId);
        }
        if (detail == null)
        {
            return null;
        }

        // History is newest first.
        var history = detail.History.Select(ToRunState).ToList();
        // A run with no stored states is reported with "?" and its creation time.
        if (history.Count == 0)
        {
            return new ScheduledJobRun(runId, "?", ToScheduleTime(detail.CreatedAt), null, null, null);
        }

        // History is newest first, so index 0 holds the current state.
        var latest = history[0];
        return new ScheduledJobRun(runId, latest.State, latest.At, latest.Result, latest.Error, history);
    }

    private ScheduledJobRunState ToRunState(StateHistoryDto state)
    {
        // The result is stored JSON-serialized, hence the unquoting.
        var data = state.Data ?? new Dictionary<string, string>();
        string? result = data.TryGetValue("Result", out var r) ? FromJson(r) : null;
        // The exception message, followed by its details when they are stored.
        string? error = data.TryGetValue("ExceptionMessage", out var message)
            ? data.TryGetValue("ExceptionDetails", out var details) ? message + "\n\n" + details : message
            : null;
        return new ScheduledJobRunState(state.StateName, ToScheduleTime(state.CreatedAt), state.Reason, result, error);
    }

    private static string FromJson(string? value)
    {
        if (string.IsNullOrEmpty(value))
        {
            // Null or empty is returned unchanged; a value that is not a JSON string is shown raw.
            return value;
        }
        try
        {
            return JsonSerializer.Deserialize<string>(value) ?? value;
        }
        catch (JsonException)
        {
            return value;
        }
    }

    /// <summary>Jobs' cron times run in <see cref="ScheduleTimeZone"/>; the DB keeps UTC.</summary>
    public static readonly TimeZoneInfo ScheduleTimeZone =
        TimeZoneInfo.FindSystemTimeZoneById("Romance Standard Time");

    // Hangfire computes the next run from a job's TimeZoneId and falls back to the connection's default when it is
    // unset — the library's UTC — so every recurring job has to carry this zone explicitly (DST included, since
    // Hangfire uses the zone's rules at that instant).
    private static readonly RecurringJobOptions JobOptions = new() { TimeZone = ScheduleTimeZone };

    // Hangfire stores DateTimes in UTC without a DateTimeKind; they are marked as UTC and
    // converted to the schedule's zone.
    public static DateTime? ToScheduleTime(DateTime? utcValue)
    {
        return utcValue == null ? null : TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcValue.Value, DateTimeKind.Utc), ScheduleTimeZone);
    }

    private static TransactionScope SuppressAmbientTransaction()
    {
        // Hangfire writes must not join a caller's ambient transaction, or a rollback there would
        // undo the schedule change; async flow keeps the suppression across awaits.
        return new TransactionScope(TransactionScopeOption.Suppress, TransactionScopeAsyncFlowOption.Enabled);
    }
}
