using Qualara.Core.Contract.Api;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Tasks;

/// <summary>
/// Replays a queued worklog registration ("task.worklog").
///
/// Idempotency: when an entry whose reply was lost is replayed, a worklog with
/// the same task + worker + date + times + description already existing means
/// it went through. Logging the exact same amount twice is not something anyone
/// does on purpose, so that match is treated as proof rather than as risk.
/// </summary>
public sealed class WorklogHandler : IChangeHandler
{
    private readonly SaperaSession _session;
    private readonly TaskService _tasks;

    public WorklogHandler(SaperaSession session, TaskService tasks)
    {
        _session = session;
        _tasks = tasks;
    }

    public string Kind => "task.worklog";

    public async Task<PreconditionCheck> CheckAsync(JournalEntry entry)
    {
        var change = TaskService.Read<WorklogChange>(entry.Payload)!;

        // A locked period cannot be logged to.
        DateTimeOffset? lockedUntil = await _tasks.RefreshLockAsync();
        // Only the calendar day counts: an entry dated on the lock day itself is refused, and a
        // null lock date lets every date through.
        if (lockedUntil is { } locked && change.Date.Date <= locked.Date)
        {
            return PreconditionCheck.Changed(Texts.LF(
                "Tiden for {0:dd-MM} er godkendt og låst (til og med {1:dd-MM})",
                change.Date, locked));
        }

        return PreconditionCheck.Ok;
    }

    public async Task<string> ApplyAsync(JournalEntry entry)
    {
        var change = TaskService.Read<WorklogChange>(entry.Payload)!;

        // The lookup covers one task, one worker and one whole day, from midnight to the last tick
        // before the next midnight, and reads only the first 100 entries of that page.
        TaskWorklog? existing = (await _session.CallAsync(async clients =>
        {
            var worklogs = clients.Resolve<ITaskWorklogApiServiceAsyncClient>();
            return (await worklogs.GetTaskWorklogsPageAsync(new GetTaskWorklogsPageRequest
            {
                Offset = 0,
                Count = 100,
                TaskIds = Optional.ToOptional<IList<int>>(new List<int> { change.TaskId }),
                UserIds = Optional.ToOptional<IList<int>>(new List<int> { change.UserId }),
                WorklogDate = Optional.ToOptional(new Range<DateTimeOffset?>(
                    change.Date.Date,
                    change.Date.Date.AddDays(1).AddTicks(-1))),
            })).UnwrapValue();
        }))!.Entries.FirstOrDefault(it =>
            it.TimeSpentMinutes == change.Minutes &&
            it.StartTimeInMinutes == change.StartMinutes &&
            it.EndTimeInMinutes == change.EndMinutes &&
            (it.Description ?? "") == (change.Description ?? ""));

        // A match means an earlier attempt already got through, so nothing is created again and
        // the entry still counts as done.
        if (existing is not null)
        {
            return $"Var allerede registreret (#{existing.Id})";
        }

        // Optional fields that were null locally stay null here, leaving them unset on the server
        // rather than sending a value.
        int worklogId = await _session.CallAsync(async clients =>
        {
            var worklogs = clients.Resolve<ITaskWorklogApiServiceAsyncClient>();
            return (await worklogs.CreateTaskWorklogAsync(new CreateTaskWorklogCommand
            {
                TaskId = change.TaskId,
                UserId = Optional.ToOptional<int>(change.UserId),
                WorklogDate = change.Date,
                TimeSpentMinutes = change.Minutes,
                StartTimeInMinutes = change.StartMinutes is { } start ? Optional.ToOptional<int>(start) : null,
                EndTimeInMinutes = change.EndMinutes is { } end ? Optional.ToOptional<int>(end) : null,
                Description = change.Description is { } description ? Optional.ToOptional<string>(description) : null,
                HourProductId = change.HourProductId is { } hourProductId ? Optional.ToOptional<int>(hourProductId) : null,
            })).UnwrapValue();
        });

        // The worklog can change the task's remaining-hours forecast, so the
        // list the worker is looking at should not keep the old number.
        await _tasks.FetchAsync(change.TaskId);

        // The reply carries the new worklog id, just as the already-registered reply carries the
        // id it found.
        return $"Registreret (#{worklogId})";
    }
}
