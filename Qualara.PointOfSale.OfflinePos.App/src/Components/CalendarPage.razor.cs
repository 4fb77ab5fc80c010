using System.Globalization;
using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Mobile.Tasks;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.Scheduling.Web.ServiceClients;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The task calendar (ADR 0012/0030).  <b>It mirrors sapera's own calendar</b>: the same three
/// views — day, week and the month calendar — over the same window sapera draws
/// (’cr.tasks.calendar’ → PeriodViewAsync), with the same filters one by one and in the same
/// order.  This page decides only <b>how</b> to draw and what the device can do; <b>what</b>
/// to draw — the items, the days, the booked minutes — comes from sapera, so the two views
/// cannot drift apart, and a day-off the registers have entered will show up here too.
/// </summary>
public partial class CalendarPage : ComponentBase, IAsyncDisposable
{
    // The filter is remembered per device, like everything else that only concerns this
    // register.
    private const string FilterSetting = "calendar_filter";

    /// <summary>A day view's row height at the default density — the time grid scrolls to around eight.</summary>
    private const int DayHourHeight = 112; // px

    /// <summary>The week view's row height: the whole day is on screen, one screen of it at a time.</summary>
    private const double HourHeight = 96d; // px

    /// <summary>How to create an order from a calendar task.</summary>
    [Parameter] public EventCallback<int> OnOpenOrder { get; set; }

    /// <summary>
    /// Start a new order from a time slot the registers have not sold — sapera's "non-occurring"
    /// task list — and optionally from the task that produced it.
    /// </summary>
    [Parameter] public EventCallback<CalendarOrderSlot> OnNewOrder { get; set; }

    private CalendarView _view = CalendarView.Day;
    private DateOnly _date;

    private bool _showNotScheduled;
    private CalendarPeriod? _period;
    private IReadOnlyList<CalendarItem>? _notScheduled;
    private CalendarItem? _open;         // the task card being edited
    private CalendarItem? _moving;       // a task that is being moved to another slot or person
    private int? _movingFrom;            // ... and where it came from
    private CalendarItem? _dragging;     // a desktop drag in flight — the card, from dragstart to dragend
    private int? _draggingFrom;
    private bool _showFilters;

    // sapera's own ’Log arbejdstid’ dialog.
    private LogForm? _log;
    private string? _logMessage;
    private bool _logMessageIsError;
    private NewTaskForm? _create;
    private string? _createError;
    private int? _confirmWorklogs;
    private TaskView? _task; private string? _error;
    private bool _busy;
    private ElementReference _scroller;

    // Phone: one screen that moves between three — and moves leisurely enough to follow.
    private IJSObjectReference? _module;
    private ElementReference _swipeArea;
    private DotNetObjectReference<CalendarPage>? _self;
    private bool _disposed;
    private int? _lastTypeId;       // the type of the last task created, to open with
    private int? _confirmDelete;    // a task id, while its delete button is armed
    private bool _feedOpen;
    private TimeOnly? _newStart;       // a new task, from a slot the registers clicked

    /// <summary>
    /// The screen a finger can move between (calendar.js): one step is a day, a week or a
    /// month, depending on the view.
    /// </summary>
    [JSInvokable]
    public async Task Swiped(int direction)
    {
        // No swipe while a task is being moved or a new one is being written.
        if (_moving is not null || _create is not null)
        {
            return;
        }

        await StepAsync(direction);
        StateHasChanged();
    }

    /// <summary>A finger has dragged a card onto a person's column.</summary>
    [JSInvokable]
    public Task TouchDrag(int taskId, string occurrence, int? person) => InvokeAsync(() =>
    {
        // The occurrence arrives from script as text, so it is compared in the round-trip "O"
        // format. Unscheduled cards can be dragged too.
        var item = (_period?.Items ?? Array.Empty<CalendarItem>())
            .Concat(_notScheduled ?? Array.Empty<CalendarItem>())
            .FirstOrDefault(it => it.TaskId == taskId
                && it.OccurrenceDate.ToString("O", CultureInfo.InvariantCulture) == occurrence);
        // A second drag is ignored while a move is still pending.
        if (item is null || _moving is not null)
        {
            return;
        }

        StartDrag(item, person);
        if (TakeDragged())
        {
            StateHasChanged();
        }
    });

    [JSInvokable]
    public Task CancelTouchDrag() => InvokeAsync(() =>
    {
        _moving = null;
        StateHasChanged();
    });

    /// <summary>Day views are wider — the card names who it is for and how long.</summary>
    private int DayRowHeight => Math.Max(28, DayHourHeight * _slot / 60);

    // sapera's own periods (’cr.tasks.calendar’ → PeriodViewAsync): day = that day,
    // week = the week from Monday, month = the month broken into week rows running
    // Monday–Sunday — the month therefore reaches before and after the month itself.
    private (DateOnly From, DateOnly To) Range => _view switch
    {
        CalendarView.Day => (_date, _date.AddDays(1)),
        CalendarView.Week => (Monday(_date), Monday(_date).AddDays(7)),
        _ => _mode switch
        {
            CalendarMode.Day => (_date, _date.AddDays(1)),
            CalendarMode.Week => (Monday(_date), Monday(_date).AddDays(7)),
            _ => (Monday(new DateOnly(_date.Year, _date.Month, 1)),
                Monday(new DateOnly(_date.Year, _date.Month, 1)).AddDays(42)),
        },
    };

    /// <summary>The period shown, as the top bar writes it.</summary>
    private string PeriodText
    {
        get
        {
            var culture = CultureInfo.CurrentCulture;
            if (_view == CalendarView.Calendar && _mode == CalendarMode.Month)
            {
                return Capitalize(_date.ToString("MMMM yyyy", culture));
            }

            var (from, to) = Range;
            // The end of Range is exclusive, so any span other than one day is written as a week
            // ending the day before it.
            if (to.DayNumber - from.DayNumber != 1)
            {
                return T.Format("Uge {0} · {1:d. MMM} – {2:d. MMM yyyy}",
                    ISOWeek.GetWeekOfYear(from.ToDateTime(TimeOnly.MinValue)), from, to.AddDays(-1));
            }

            return Capitalize(from.ToString("dddd d. MMMM yyyy", culture));
        }
    }

    /// <summary>How many of the filters are in use.</summary>
    private int FilterCount => (_filter.TypeIds.Count > 0 ? 1 : 0)
        + (_filter.UserIds.Count > 0 ? 1 : 0)
        + (_filter.TimeOfDay != 0 ? 1 : 0)
        + (_filter.OnlyOpen ? 1 : 0);

    /// <summary>
    /// Who is at work — sapera's list ordered by name (’cr.registers.get_persons’), and, when
    /// the filter asks for it, an unassigned column, which sapera also has.
    /// </summary>
    private IReadOnlyList<CalendarPerson> Columns => (_filter.ShowUnassigned
            ? new[] { new CalendarPerson(0, T["Ikke tildelt"]) }
            : Array.Empty<CalendarPerson>())
        .Concat(_people.Where(it => _filter.UserIds.Count == 0 || _filter.UserIds.Contains(it.UserId))).ToList();

    protected override async Task OnInitializedAsync()
    {
        // The day is taken from the local clock, so "today" follows the register's time zone
        // rather than UTC.
        _date = DateOnly.FromDateTime(Time.GetLocalNow().Date);

        try
        {
            var saved = Access.Cache.GetSetting(FilterSetting);
            if (saved is not null)
            {
                // A setting that no longer parses is ignored and the default filter stays, so a
                // bad value cannot keep the page from opening.
                _filter = JsonSerializer.Deserialize<CalendarFilter>(saved) ?? new CalendarFilter();
            }
        }
        catch (JsonException)
        {
        }

        _people = await Calendar.PeopleAsync();
        _types = await Calendar.TaskTypesAsync();
        await LoadAsync();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            try
            {
                // The module is imported once and reused. The render after a load may import it
                // too, whichever comes first.
                _module ??= await Js.InvokeAsync<IJSObjectReference>("import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/calendar.js");
                // Disposal can happen while the import is awaited; returning here keeps a
                // reference from being created for a page that is gone.
                if (_disposed)
                {
                    return;
                }

                // Any earlier reference is released before a new one is handed to the script, so
                // only one stays alive.
                _self?.Dispose();
                _self = DotNetObjectReference.Create(this);
                await _module.InvokeVoidAsync("swipe", _swipeArea, _self);
                // A finger's drag of a card onto another person's column.
                await _module.InvokeVoidAsync("touchDrag", _swipeArea, _self);
            }
            catch (Exception e) when (e is JSDisconnectedException or TaskCanceledException)
            {
            }
        }

        // The time grid scrolls to the morning — a load can replace the content and lose
        // the position, so it re-scrolls after every one.
        if (!_scrollPending || _period is null || _view == CalendarView.Week
            || _view == CalendarView.Calendar && _mode == CalendarMode.Month)
        {
            return;
        }

        // Cleared before the await, so a render that arrives meanwhile does not scroll a second
        // time.
        _scrollPending = false;
        try
        {
            _module ??= await Js.InvokeAsync<IJSObjectReference>("import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/calendar.js");
            if (_disposed)
            {
                return;
            }

            // The day view goes to eight o'clock at the chosen row size, the others to seven;
            // ten pixels are left above the mark.
            var top = (_view == CalendarView.Day ? 8 * 60d / _slot * DayRowHeight : 7 * HourHeight) - 10;
            await _module.InvokeVoidAsync("scrollTo", _scroller, top);
        }
        catch (Exception e) when (e is JSDisconnectedException or TaskCanceledException)
        {
        }
    }

    public async ValueTask DisposeAsync()
    {
        // Set first, so a render still awaiting the module import returns instead of using
        // disposed references.
        _disposed = true;
        _self?.Dispose();
        try
        {
            if (_module is not null)
            {
                await _module.DisposeAsync();
            }
        }
        catch (Exception e) when (e is JSDisconnectedException or TaskCanceledException)
        {
        }
    }

    private async Task LoadAsync()
    {
        _busy = true;
        _error = null;
        try
        {
            var (from, to) = Range;
            _period = await Calendar.PeriodAsync(from, to, _people.Select(it => it.UserId).ToList());
            if (_open is not null)
            {
                // The open card is looked up again in the fresh data so it shows current values. A
                // card from the unscheduled list is matched by task id only, since it has no
                // occurrence to compare.
                _open = _period.Items.FirstOrDefault(it => it.TaskId == _open.TaskId && it.OccurrenceDate == _open.OccurrenceDate)
                    ?? _notScheduled?.FirstOrDefault(it => it.TaskId == _open.TaskId);
            }

            // The unscheduled list is fetched on the first load and afterwards only while it is
            // shown. After a successful load it is therefore never null below.
            if (_showNotScheduled || _notScheduled is null)
            {
                _notScheduled = await Calendar.NotScheduledAsync();
            }

            // Assignees who are not among the columns still need a name on their cards.
            var unknown = _period.Items.Concat(_notScheduled)
                .SelectMany(it => it.Assignees)
                .Select(it => it.UserId)
                .Where(id => _people.All(it => it.UserId != id) && !_otherNames.ContainsKey(id))
                .Distinct()
                .ToList();
            if (unknown.Count > 0)
            {
                foreach (var (id, name) in await Calendar.NamesAsync(unknown))
                {
                    _otherNames[id] = name;
                }
            }

            var icons = _period.Items.Concat(_notScheduled)
                .Select(it => it.IconMediaItemId)
                .OfType<int>()
                .Distinct()
                .ToList();
            // Not awaited: icons arrive after the calendar is drawn, and a failed or empty fetch
            // changes nothing.
            _ = FetchIconsAsync(icons);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            _error = Errors.Report(e);
        }
        finally
        {
            _busy = false;
            // Set in finally, so the grid is scrolled to the morning again even after a failed
            // load.
            _scrollPending = true;
        }
    }

    private async Task FetchIconsAsync(IReadOnlyList<int> icons)
    {
        var fetched = icons.Count > 0 && Access.IsOnline;
        if (fetched)
        {
            fetched = await Icons.FetchAsync(icons);
        }

        if (fetched)
        {
            // The fetch may finish off the renderer's context, so the redraw goes through
            // InvokeAsync.
            await InvokeAsync(StateHasChanged);
        }
    }

    private Task SwitchAsync(CalendarView view)
    {
        _view = view;
        return LoadAsync();
    }

    private Task ModeAsync(CalendarMode mode)
    {
        _mode = mode;
        return LoadAsync();
    }

    private Task StepAsync(int direction)
    {
        _date = _view switch
        {
            CalendarView.Day => _date.AddDays(direction),
            CalendarView.Week => _date.AddDays(7 * direction),
            _ => _mode switch
            {
                CalendarMode.Day => _date.AddDays(direction),
                CalendarMode.Week => _date.AddDays(7 * direction),
                _ => _date.AddMonths(direction),
            },
        };
        return LoadAsync();
    }

    private Task TodayAsync()
    {
        _date = DateOnly.FromDateTime(Time.GetLocalNow().Date);
        return LoadAsync();
    }

    private void SlotChangedAsync(ChangeEventArgs e)
    {
        // An unreadable value keeps the old slot size, but the grid is still scrolled again.
        if (int.TryParse(e.Value as string, CultureInfo.InvariantCulture, out var slot))
        {
            _slot = slot;
        }

        _scrollPending = true;
    }

    private void WeekendChangedAsync(ChangeEventArgs e)
    {
        _filter.Weekend = e.Value is true;
        SaveFilter();
    }

    private void UnassignedChanged(ChangeEventArgs e)
    {
        _filter.ShowUnassigned = e.Value is true;
        SaveFilter();
    }

    /// <summary>The "whose plannings" choice: all, me, one person or several.</summary>
    private string WhoseChoice
    {
        get
        {
            if (_filter.UserIds.Count == 0)
            {
                return "all";
            }

            // "me" is checked before a single id, so the signed-in user's own id is never shown as
            // a named person.
            if (_filter.UserIds.Count == 1 && _filter.UserIds.First() == Access.Session.Login?.UserId)
            {
                return "me";
            }

            if (_filter.UserIds.Count != 1)
            {
                return "several";
            }

            return _filter.UserIds.First().ToString(CultureInfo.InvariantCulture);
        }
    }

    private void WhoseChanged(ChangeEventArgs e)
    {
        // Any value other than "me" or a number leaves the list empty, which means everyone.
        var value = e.Value as string;
        _filter.UserIds.Clear();
        if (value == "me" && Access.Session.Login?.UserId is int me)
        {
            _filter.UserIds.Add(me);
        }
        else if (int.TryParse(value, CultureInfo.InvariantCulture, out var id))
        {
            _filter.UserIds.Add(id);
        }

        SaveFilter();
    }

    private async Task ToggleNotScheduledAsync()
    {
        _showNotScheduled = !_showNotScheduled;
        if (_showNotScheduled)
        {
            try
            {
                _notScheduled = await Calendar.NotScheduledAsync();
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                _error = Errors.Report(e);
            }
        }
    }

    private async Task Select(CalendarItem item, int? person)
    {
        if (_moving is not null)
        {
            return;
        }

        _open = item;
        _movingFrom = person;
        _log = null;
        _logMessage = null;
        _task = Tasks.Get(item.TaskId);
        if (!Access.IsOnline)
        {
            return;
        }

        try
        {
            _task = await Tasks.FetchAsync(item.TaskId) ?? _task;
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            Errors.Log(e);
        }
    }

    private IEnumerable<CalendarItem> Visible(IEnumerable<CalendarItem> items) => items.Where(it =>
    {
        if (_filter.TypeIds.Count != 0 && !(it.TypeId is int typeId && _filter.TypeIds.Contains(typeId)))
        {
            return false;
        }

        if (_filter.OnlyOpen && it.StateKind == TaskStateKind.Done)
        {
            return false;
        }

        // Untimed items pass every time-of-day filter. 1 is before seven, 2 is seven to fifteen,
        // any other non-zero value is from fifteen.
        return _filter.TimeOfDay == 0 || !it.IsTimed || InTimeOfDay(it.From!.Value.LocalDateTime.Hour);
    });

    private bool InTimeOfDay(int hour) => _filter.TimeOfDay switch
    {
        1 => hour < 7,
        2 => hour >= 7 && hour < 15,
        _ => hour >= 15,
    };

    private void ToggleType(int? typeId)
    {
        // Passing null clears the type filter, which shows every type.
        if (typeId is int id)
        {
            if (!_filter.TypeIds.Remove(id))
            {
                _filter.TypeIds.Add(id);
            }
        }
        else
        {
            _filter.TypeIds.Clear();
        }

        SaveFilter();
    }

    private void TogglePerson(int? userId)
    {
        if (userId is int id)
        {
            if (!_filter.UserIds.Remove(id))
            {
                _filter.UserIds.Add(id);
            }
        }
        else
        {
            _filter.UserIds.Clear();
        }

        SaveFilter();
    }

    private void SetTimeOfDay(int mode)
    {
        _filter.TimeOfDay = mode;
        SaveFilter();
    }

    private void OnlyOpenChanged(ChangeEventArgs e)
    {
        _filter.OnlyOpen = e.Value is true;
        SaveFilter();
    }

    private void ResetFilters()
    {
        _filter = new CalendarFilter();
        SaveFilter();
    }

    private void SaveFilter()
    {
        Access.Cache.SetSetting(FilterSetting, JsonSerializer.Serialize(_filter));
    }

    private Task TapAsync(DateTimeOffset at, bool floating, int? person) =>
        _moving is null ? OpenCreateAsync(at, floating, person) : DropAsync(at, floating, person);

    /// <summary>
    /// A tap on a whole day creates a floating task at eight o'clock.
    /// </summary>
    private Task TapDayAsync(DateOnly day, int? person) =>
        _moving is null ? OpenCreateAsync(LocalDay.At(day, TimeSpan.FromHours(8)), true, person) : DropOnDayAsync(day, person);

    private void StartDrag(CalendarItem item, int? person)
    {
        _dragging = item;
        _draggingFrom = person;
    }

    private Task DragDropAsync(DateTimeOffset at, bool floating, int? person) =>
        TakeDragged() ? DropAsync(at, floating, person) : Task.CompletedTask;

    private Task DragDropOnDayAsync(DateOnly day, int? person) =>
        TakeDragged() ? DropOnDayAsync(day, person) : Task.CompletedTask;

    /// <summary>Turns the card being dragged into the one being moved, if it may move.</summary>
    private bool TakeDragged()
    {
        var item = _dragging;
        if (item is null || !CanMove(item))
        {
            return false;
        }

        _moving = item;
        // A card dropped without a known source column counts as coming from its one assignee,
        // from the unassigned column (0) when it has none, or from no column (null) when it has
        // several.
        _movingFrom = _draggingFrom ?? (item.Assignees.Count switch
        {
            1 => item.Assignees[0].UserId,
            0 => 0,
            _ => (int?)null,
        });
        _dragging = null;
        return true;
    }

    private bool CanMove(CalendarItem item) => Access.IsOnline && !_busy;

    private Task CreateNowAsync()
    {
        var now = Time.GetLocalNow().DateTime;
        // The next whole hour, capped at 23: at 14:20 it is 15:00, at 23:40 it stays 23:00.
        var at = Start(DateOnly.FromDateTime(now)).AddHours(Math.Min(23, now.Hour + 1));
        return OpenCreateAsync(at, false, Access.Session.Login?.UserId);
    }

    private async Task OpenCreateAsync(DateTimeOffset at, bool floating, int? person)
    {
        if (!Access.IsOnline)
        {
            return;
        }

        if (_types.Count == 0)
        {
            _types = await Calendar.TaskTypesAsync();
        }

        if (_types.Count == 0)
        {
            _error = T["Sapera har ingen opgavetyper at oprette med."];
            return;
        }

        // A task for a person needs a type that can be assigned.
        var assigning = (person ?? WhosePerson ?? 0) != 0;
        // The last type used wins if it fits, then the first type that can be assigned, then the
        // first type at all.
        var type = _types.FirstOrDefault(it => it.Id == _lastTypeId && (!assigning || it.AssigneeTypeId.HasValue))
            ?? _types.FirstOrDefault(it => !assigning || it.AssigneeTypeId.HasValue)
            ?? _types[0];
        _createError = null;
        _create = new NewTaskForm
        {
            TypeId = type.Id,
            Date = DateOnly.FromDateTime(at.LocalDateTime),
            Time = TimeOnly.FromDateTime(at.LocalDateTime),
            Minutes = type.ExpectedMinutes ?? 60,
            Floating = floating,
            UserId = person ?? WhosePerson ?? 0,
        };
    }
}
