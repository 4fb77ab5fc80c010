/*
 * Handles the task actions of the calendar page: creating, deleting, changing state, logging time,
 * and moving or rescheduling items, including moving several picked items at once. Most actions
 * set _busy and clear the error, call the Calendar or Tasks service, then refresh through
 * LoadAsync, often reloading _notScheduled first. Moves share _moving, _movingFrom and the _picked
 * set, which is keyed by task id and occurrence date. State changes and time registrations go
 * through AfterJournalAsync, which reads the task from the server when online and from the local
 * copy otherwise.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Mobile.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class CalendarPage : ComponentBase, IAsyncDisposable {
    /// <summary>
    /// True only when the form's type is found and has an AssigneeTypeId; an unknown type id gives
    /// false.
    /// </summary>
    private bool CanAssign(NewTaskForm form) =>
        _types.FirstOrDefault(it => it.Id == form.TypeId) is { AssigneeTypeId: not null };

    /// <summary>
    /// When Calendar.DeleteAsync returns false, nothing is cleared and the task id goes into
    /// _confirmWorklogs, so a second call with withWorklogs true can follow.
    /// </summary>
    private async Task DeleteAsync(CalendarItem item, bool withWorklogs = false) {
        _busy = true;
        _error = null;
        try {
            if (!await Calendar.DeleteAsync(item.TaskId, withWorklogs)) {
                _confirmWorklogs = item.TaskId;
                // Returning inside try still runs finally, but skips the LoadAsync at the end of
                // the method.
                return;
            }
            _confirmWorklogs = null;
            _open = null;
            _confirmDelete = null;
            _notScheduled = await Calendar.NotScheduledAsync();
        } catch (Exception exception) when (exception is not OutOfMemoryException) {
            _error = Errors.Report(exception);
        } finally {
            _busy = false;
        }
        // Runs after success or after a caught error, so the page reloads either way.
        await LoadAsync();
    }

    /// <summary>
    /// Removes a single occurrence; unlike DeleteAsync it does not reload _notScheduled before
    /// LoadAsync.
    /// </summary>
    private async Task DeleteOccurrenceAsync(CalendarItem item) {
        _busy = true;
        _error = null;
        try {
            await Calendar.DeleteOccurrenceAsync(item);
            _open = null;
            _confirmDelete = null;
        } catch (Exception exception) when (exception is not OutOfMemoryException) {
            _error = Errors.Report(exception);
        } finally {
            _busy = false;
        }
        await LoadAsync();
    }

    private void TypeChanged(NewTaskForm form, ChangeEventArgs e) {
        // A null or non-string value fails the parse, and the form is left unchanged.
        if (!int.TryParse(e.Value as string, CultureInfo.InvariantCulture, out var id)) {
            return;
        }
        form.TypeId = id;
        var expected = _types.FirstOrDefault(it => it.Id == id)?.ExpectedMinutes;
        // A type without ExpectedMinutes keeps whatever minutes the form already had.
        if (expected is not null) {
            form.Minutes = expected.Value;
        }
    }

    private async Task CreateAsync(NewTaskForm form) {
        var type = _types.FirstOrDefault(it => it.Id == form.TypeId);
        // Returns before setting _busy, so an unknown type does nothing visible.
        if (type is null) {
            return;
        }
        _busy = true;
        _createError = null;
        try {
            // An unplanned task gets no start, a floating one gets Start(form.Date), and a fixed
            // one gets that date at the form's time.
            var start = form.Planned
                ? form.Floating
                    ? Start(form.Date)
                    : LocalDay.At(form.Date, form.Time.ToTimeSpan())
                : (DateTimeOffset?)null;
            // The chosen user is sent only when the type takes an assignee; otherwise 0 is sent.
            var userId = type.AssigneeTypeId is not null ? form.UserId : 0;
            var taskId = await Calendar.CreateAsync(type, new NewCalendarTask(type.Id, form.Title, form.Headline, start, form.Minutes, form.Floating, userId));
            _lastTypeId = type.Id;
            _create = null;
            _notScheduled = await Calendar.NotScheduledAsync();
            await LoadAsync();
            // The new task is looked up only after the reload; if it falls outside the loaded
            // period and is not unscheduled, nothing is selected.
            var created = (_period?.Items ?? [])
                .Concat(_notScheduled ?? [])
                .FirstOrDefault(it => it.TaskId == taskId);
            if (created is not null) {
                await Select(created, form.UserId);
            }
        } catch (Exception exception) when (exception is not OutOfMemoryException) {
            _createError = Errors.Report(exception);
        } finally {
            _busy = false;
        }
    }

    /// <summary>
    /// Returns the state id of the last queued "task.state" change, or null when none is queued.
    /// </summary>
    private int? PendingStateId(int taskId) {
        var states = Tasks.OpenChanges(taskId)
            .Where(it => it.Kind == "task.state")
            .Select(it => TaskService.Read<TaskStateChange>(it.Payload).StateId);
        // Casting to int? makes an empty sequence give null rather than 0.
        return states.Cast<int?>().LastOrDefault();
    }

    private async Task ChangeStateAsync(TaskView task, TaskStateOption state) {
        // Compares against the pending state when there is one, so picking the state already
        // queued adds no second change.
        if ((PendingStateId(task.Id) ?? task.StateId) == state.Id) {
            return;
        }
        Tasks.ChangeState(task, state);
        await AfterJournalAsync(task.Id);
    }

    private void StartLog(CalendarItem item) {
        // A timed item with a start is logged from its own start to start plus Minutes; otherwise
        // the range is the last 60 minutes up to now.
        DateTime from = item.IsTimed && item.From is { } at
            ? at.LocalDateTime
            : Time.GetLocalNow().DateTime.AddMinutes(-60);
        var to = item.IsTimed
            ? from.AddMinutes(item.Minutes)
            : Time.GetLocalNow().DateTime;
        _logMessage = null;
        _log = new LogForm {
            Date = DateOnly.FromDateTime(from),
            From = new TimeOnly(from.Hour, from.Minute / 15 * 15),
            To = new TimeOnly(to.Hour, to.Minute / 15 * 15)
        };
    }

    private async Task RegisterTimeAsync(TaskView task, LogForm form) {
        // Set first so that every early return below shows its message as an error.
        _logMessageIsError = true;
        // Computed before validation; it is only used once To is later than From.
        var minutes = (int)(form.To - form.From).TotalMinutes;
        if (form.To <= form.From) {
            _logMessage = T["Til-tidspunktet skal være efter fra-tidspunktet"];
            return;
        }
        var locked = Tasks.LockedUpTo();
        // Refuses any day on or before the locked day.
        if (locked is not null && form.Date.ToDateTime(TimeOnly.MinValue) <= locked.Value.Date) {
            _logMessage = T.Format("Tiden for {0:dd-MM} er godkendt og låst", form.Date);
            return;
        }
        // Read before RegisterTime, so the message reflects whether the app was online when the
        // time was queued.
        var online = Access.IsOnline;
        // From and To are passed as minutes since midnight, e.g. 08:15 becomes 495.
        Tasks.RegisterTime(task, Start(form.Date), (int)form.From.ToTimeSpan().TotalMinutes, (int)form.To.ToTimeSpan().TotalMinutes, minutes, form.Description);
        _log = null;
        _logMessageIsError = false;
        _logMessage = online ? T.Format("{0} registreret", Hours(minutes)) : T.Format("{0} registreret — sendes når der er forbindelse", Hours(minutes));
        await AfterJournalAsync(task.Id);
    }

    private async Task AfterJournalAsync(int taskId) {
        _busy = true;
        try {
            if (Access.IsOnline) {
                // The runner is awaited before the task is fetched; if FetchAsync or Get returns
                // null, the current _task is kept.
                await Runner.RunAsync();
                _task = await Tasks.FetchAsync(taskId) ?? _task;
            } else {
                _task = Tasks.Get(taskId) ?? _task;
            }
        } catch (Exception exception) when (exception is not OutOfMemoryException) {
            _logMessageIsError = true;
            _logMessage = Errors.Report(exception);
        } finally {
            _busy = false;
        }
        await LoadAsync();
    }

    /// <summary>
    /// Accepts only the exact yyyy-MM-dd form; null, non-string or other formats give the fallback.
    /// </summary>
    private static DateOnly ParseDate(object? value, DateOnly fallback) =>
        DateOnly.TryParseExact(value as string, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
            ? date
            : fallback;

    /// <summary>
    /// Accepts times with or without seconds.
    /// </summary>
    private static TimeOnly ParseTime(object? value, TimeOnly fallback) =>
        TimeOnly.TryParseExact(value as string, ["HH:mm", "HH:mm:ss"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)
            ? time
            : fallback;

    /// <summary>
    /// Turns minutes since midnight into a range, e.g. 495 and 570 give "08:15–09:30"; if either is
    /// null the result is empty.
    /// </summary>
    private static string MinutesRange(int? start, int? end) =>
        start is { } from && end is { } to ? $"{from / 60:00}:{from % 60:00}–{to / 60:00}:{to % 60:00}" : "";

    private async Task NewOrderAsync(NewTaskForm form) {
        var at = form.Planned
            ? form.Floating
                ? Start(form.Date)
                : LocalDay.At(form.Date, form.Time.ToTimeSpan())
            : (DateTimeOffset?)null;
        _create = null;
        // The end is start plus at least 15 minutes, e.g. 10:00 with 5 minutes gives 10:15;
        // floating or unplanned slots get no end, and user 0 becomes null.
        await OnNewOrder.InvokeAsync(new CalendarOrderSlot(at, form.Floating || at is null ? null : at.Value.AddMinutes(Math.Max(form.Minutes, 15)), form.UserId == 0 ? null : form.UserId));
    }

    private void StartMove(CalendarItem item) {
        _moving = item;
        // Set only when empty. One assignee gives that user, none gives 0, and several give null.
        // A value left from an earlier move is kept.
        _movingFrom ??= item.Assignees.Count == 1
            ? item.Assignees[0].UserId
            : item.Assignees.Count == 0 ? 0 : null;
    }

    private Task DropAsync(DateTimeOffset? at, bool floating, int? person) =>
        _moving is { } item ? MoveAsync(item, at, floating, person) : Task.CompletedTask;

    private static (int TaskId, DateTimeOffset OccurrenceDate) Key(CalendarItem item) =>
        (item.TaskId, item.OccurrenceDate);

    /// <summary>
    /// Ctrl or Cmd click toggles the pick while no move is running; Add returns false for a picked
    /// key, which is then removed.
    /// </summary>
    private Task ClickCardAsync(MouseEventArgs e, CalendarItem item, int? person) {
        if (_moving is null && (e.CtrlKey || e.MetaKey)) {
            if (!_picked.Add(Key(item))) {
                _picked.Remove(Key(item));
            }
            return Task.CompletedTask;
        }
        return Select(item, person);
    }

    /// <summary>
    /// Only picked items found in the loaded period or the unscheduled list are returned, each key
    /// once.
    /// </summary>
    private List<CalendarItem> Picked() =>
        (_period?.Items ?? []).Concat(_notScheduled ?? [])
            .Where(it => _picked.Contains(Key(it)))
            .DistinctBy(Key).ToList();

    private async Task MoveManyAsync(CalendarItem anchor, DateTimeOffset? at, bool floating, int? person) {
        _busy = true;
        _error = null;
        try {
            // The shift is the anchor's time offset, e.g. an anchor moved from 09:00 to 11:30
            // gives 2h30, so another picked item at 13:00 goes to 15:30.
            var shift = at is { } to && anchor is { IsTimed: true, From: { } start } && !floating ? to - start : (TimeSpan?)null;
            foreach (var it in Picked()) {
                var from = it.Assignees.Count == 1 ? it.Assignees[0].UserId : it.Assignees.Count == 0 ? 0 : (int?)null;
                // The anchor, and items whose source person matches _movingFrom, go to the drop
                // person; the others keep their own assignee.
                var toPerson = it == anchor || from == _movingFrom ? person : from;
                var day = it.IsTimed && it.From is { } itemStart && shift is { } by ? itemStart + by : at;
                // Moves run one by one, so a failure partway leaves the earlier moves applied and
                // keeps _moving and _picked.
                await Calendar.MoveAsync(it, day, floating || !it.IsTimed || shift is null, it == anchor ? _movingFrom : from, toPerson);
            }
            _moving = null;
            _picked.Clear();
            _notScheduled = await Calendar.NotScheduledAsync();
            await LoadAsync();
        } catch (Exception exception) when (exception is not OutOfMemoryException) {
            _error = Errors.Report(exception);
            _busy = false;
        }
    }

    private async Task MoveAsync(CalendarItem item, DateTimeOffset? at, bool floating, int? person) {
        // A timed drop on an item that is one of several picked items moves the whole selection;
        // unscheduling always moves a single item.
        if (at is not null && _picked.Count > 1 && _picked.Contains(Key(item))) {
            await MoveManyAsync(item, at, floating, person);
            return;
        }
        _busy = true;
        _error = null;
        try {
            await Calendar.MoveAsync(item, at, floating, _movingFrom, person);
            _moving = null;
            // The drop person becomes the source for the next move; a null person keeps the
            // previous source.
            _movingFrom = person ?? _movingFrom;
            _notScheduled = await Calendar.NotScheduledAsync();
            await LoadAsync();
        } catch (Exception exception) when (exception is not OutOfMemoryException) {
            _error = Errors.Report(exception);
            _busy = false;
        }
    }

    /// <summary>
    /// Uses a positive _movingFrom first, then the first assignee, otherwise null.
    /// </summary>
    private int? PlannedPerson(CalendarItem item) =>
        _movingFrom is > 0 ? _movingFrom : item.Assignees.FirstOrDefault()?.UserId;

    private IReadOnlyList<ScheduleOption> ScheduleOptions(CalendarItem item) {
        var options = new List<ScheduleOption>();
        if (item.IsRecurring || _period is null) {
            return options;
        }
        var date = item.From is { } at ? DateOnly.FromDateTime(at.LocalDateTime) : _date;
        var dayStart = Start(date);
        if (PlannedPerson(item) is { } person) {
            // The search window ends at the item's own start when it is timed, or at the next
            // day's start otherwise.
            var until = item.IsTimed ? item.From!.Value : Start(date.AddDays(1));
            // Picks the earliest timed item of the same person that day within the window,
            // ignoring the item itself.
            var previous = _period.Items
                .Where(it => it.TaskId != item.TaskId && it.IsTimed && it.IsAssignedTo(person)
                    && it.From >= dayStart && it.From <= until)
                .OrderBy(it => it.From)
                .FirstOrDefault();
            if (previous is { From: { } end }) {
                // E.g. an item starting at 10:00 and a 45-minute task give 09:15, offered only if
                // that does not fall before the day's start.
                var before = end.AddMinutes(-item.Minutes);
                if (before >= dayStart) {
                    options.Add(new ScheduleOption(
                        T.Format("Flyt til {0} (før {1})", before.ToLocalTime().ToString("HH:mm", CultureInfo.InvariantCulture), previous.Title),
                        before));
                }
                // Swapping is offered only between timed items of equal length, so neither item
                // changes duration.
                if (item.IsTimed && previous.Minutes == item.Minutes) {
                    options.Add(new ScheduleOption(
                        T.Format("Byt med {0} '{1}'", end.ToLocalTime().ToString("HH:mm", CultureInfo.InvariantCulture), previous.Title),
                        end, previous));
                }
            }
            if (_period.Shift(person, date)?.StartMinutes is { } start) {
                options.Add(new ScheduleOption(
                    T.Format("Flyt til vagtens start {0}", LocalDay.At(date, TimeSpan.FromMinutes(start)).ToString("HH:mm", CultureInfo.InvariantCulture)),
                    LocalDay.At(date, TimeSpan.FromMinutes(start))));
            }
        }
        return options;
    }

    private Task PlanNowAsync(CalendarItem item) {
        var now = Time.GetLocalNow();
        // Rounds up to the next five-minute mark, e.g. 10:07:42 gives 10:10:00; an exact mark such
        // as 10:05:20 still gives 10:10:00.
        var next = now.AddMinutes(5 - now.Minute % 5).AddSeconds(-now.Second).AddMilliseconds(-now.Millisecond);
        return MoveAsync(item, next, false, PlannedPerson(item));
    }

    private Task SetStartAsync(CalendarItem item) {
        if (_newStart is not { } time) {
            return Task.CompletedTask;
        }
        // An unscheduled item takes the page's current date, and _newStart is cleared before the
        // move starts.
        var date = item.From is { } at ? DateOnly.FromDateTime(at.LocalDateTime) : _date;
        _newStart = null;
        return MoveAsync(item, LocalDay.At(date, time.ToTimeSpan()), false, PlannedPerson(item));
    }

    private async Task ApplyScheduleAsync(CalendarItem item, ScheduleOption option) {
        if (option.SwapWith is not { } other) {
            await MoveAsync(item, option.At, false, PlannedPerson(item));
            return;
        }
        _busy = true;
        _error = null;
        try {
            var person = PlannedPerson(item);
            // The other item takes this item's start first, then this item takes the other's
            // start, both for the same person.
            await Calendar.MoveAsync(other, item.From, false, person, person);
            await Calendar.MoveAsync(item, option.At, false, person, person);
            await LoadAsync();
        } catch (Exception exception) when (exception is not OutOfMemoryException) {
            _error = Errors.Report(exception);
            _busy = false;
        }
    }

    private Task DropOnDayAsync(DateOnly day, int? person) {
        if (_moving is not { } item) {
            return Task.CompletedTask;
        }
        // A timed item keeps its time of day on the new day; any other item lands as floating at
        // the day's start.
        return item.IsTimed && item.From is { } at
            ? DropAsync(LocalDay.At(day, at.LocalDateTime.TimeOfDay), false, person)
            : DropAsync(Start(day), true, person);
    }
}
