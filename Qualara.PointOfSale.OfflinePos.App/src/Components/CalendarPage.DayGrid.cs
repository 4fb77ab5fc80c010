/*
 * Renders the calendar's day view as Blazor render fragments, in three stacked parts: a fixed head
 * with each person's shift and hours, a fixed floating row for tasks that have no hour, and a
 * scrolling time grid. BuildDay walks the same column list for each part, so the head, row and
 * grid line up column by column. In the grid, each column gets clickable drop slots, then its
 * timed cards positioned by Placed, then either an all-day fill and a now-line. Card draws one
 * task as a button that is both the click target and the drag source. The page fields _slot,
 * _picked, _moving and _open feed the CSS classes and drop highlights, so changing them and
 * re-rendering restyles every card and cell.
 */
using System.Linq;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The online task calendar.</summary>
public partial class CalendarPage : ComponentBase, IAsyncDisposable
{
    [Inject] private TimeProvider Time { get; set; } = default!;
    [Inject] private JalbeZa.Changes.JournalRunner Runner { get; set; } = default!;
    [Inject] private Mobile.Tasks.TaskService Tasks { get; set; } = default!;
    [Inject] private IJSRuntime Js { get; set; } = default!;
    [Inject] private Online.RegisterAccess Access { get; set; } = default!;
    [Inject] private Online.TaskIcons Icons { get; set; } = default!;
    [Inject] private Online.TaskCalendar Calendar { get; set; } = default!;
    [Inject] private Shared.Components.UiErrors Errors { get; set; } = default!;
    [Inject] private Store.Localization.Texts T { get; set; } = default!;

    /// <summary>
    /// Slot lengths in minutes; each one divides 1440 evenly, so BuildDay's 1440 / _slot row count
    /// covers the day exactly, e.g. 15 gives 96 rows and 120 gives 12.
    /// </summary>
    private static readonly int[] Slots = [15, 30, 60, 120];
    /// <summary>
    /// Task lengths in minutes, from a quarter hour up to 480, which is eight hours.
    /// </summary>
    private static readonly int[] Durations = [15, 30, 45, 60, 90, 120, 180, 240, 480];

    /// <summary>The shift-list filter options.</summary>
    private static readonly (int Id, string Name)[] TimeModes =
    [
        (0, Store.Localization.Texts.K("Hele døgnet")),
        (1, "00-07"),
        (2, "07-15"),
        (3, "15-24"),
    ];

    private CalendarMode _mode = CalendarMode.Week;
    /// <summary>
    /// The current slot length in minutes. It must divide 1440, or the integer row count in
    /// BuildDay stops short of midnight; 30 gives 48 rows.
    /// </summary>
    private int _slot = 30;
    private IReadOnlyList<CalendarPerson> _people = [];
    private readonly Dictionary<int, string> _otherNames = [];
    private CalendarFilter _filter = new();
    private IReadOnlyList<CalendarTaskType> _types = [];
    private bool _scrollPending = true;
    /// <summary>
    /// Keyed by task id and occurrence, so two occurrences of one recurring task are picked
    /// separately; Card looks up Key(item) here to add cal-card-picked.
    /// </summary>
    private readonly HashSet<(int TaskId, DateTimeOffset Occurrence)> _picked = [];

    /// <summary>One card: the icon, the time and the title. A blocked task is marked.</summary>
    private RenderFragment Card(CalendarItem item, int? person, bool compact) => builder =>
    {
        // The onclick sits on the card itself rather than on a wrapping div: a card that starts a drag
        // cancels its own click, so a click only comes through on a release over the card. Click and
        // drag-and-drop in one.
        builder.OpenElement(840, "button");
        // The modifier classes are joined with spaces whether or not they apply, so an unused flag
        // only leaves a harmless empty gap in the class list.
        builder.AddAttribute(841, "class", "cal-card " + (compact ? "cal-card-compact" : "") +
                                           " " + (_open == item ? "cal-card-on" : "") +
                                           " " + (_moving == item ? "cal-card-moving" : "") +
                                           " " + (_picked.Contains(Key(item)) ? "cal-card-picked" : "") +
                                           " " + (item.StateKind == Scheduling.Web.ServiceClients.TaskStateKind.Done
                                               ? "cal-card-done"
                                               : "") +
                                           " " + (item.IsBlocked ? "cal-card-blocked" : ""));
        // The task colour is passed as a CSS custom property, so the stylesheet decides where on
        // the card it shows.
        builder.AddAttribute(842, "style", $"--cal-color: {item.Color}");
        builder.AddAttribute(843, "title", Tooltip(item));
        // Only a card that CanMove allows can be dragged; the others still take clicks.
        builder.AddAttribute(844, "draggable", CanMove(item) ? "true" : "false");
        // The column's person is handed to StartDrag along with the task, so the drop knows which
        // column the card left.
        builder.AddAttribute(845, "ondragstart", EventCallback.Factory.Create<DragEventArgs>(this, () => StartDrag(item, person)));
        builder.AddAttribute(846, "data-task", item.TaskId);
        builder.AddAttribute(847, "data-order", item.SalesOrderId);
        // The occurrence is written in the round-trip "O" format with the invariant culture, so
        // the attribute reads the same whatever the UI culture is.
        builder.AddAttribute(848, "data-occurrence",
            item.OccurrenceDate.ToString("O", System.Globalization.CultureInfo.InvariantCulture));
        builder.AddAttribute(849, "data-person", person);
        builder.AddAttribute(850, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
            e => ClickCardAsync(e, item, person)));
        // While no card is moving, the click stops at the card and does not reach the enclosing
        // cell's TapAsync; during a move it bubbles on to that cell.
        builder.AddEventStopPropagationAttribute(851, "onclick", _moving == null);
        builder.OpenElement(852, "span");
        builder.AddAttribute(853, "class", "cal-card-top");
        builder.OpenElement(854, "span");
        builder.AddAttribute(855, "class", "cal-card-time");
        builder.AddContent(856, ShortTime(item));
        builder.CloseElement();
        if (item.IsTimerRunning)
        {
            builder.OpenElement(857, "span");
            builder.AddAttribute(858, "class", "cal-card-timer");
            builder.OpenComponent<Qualara.PointOfSale.OfflinePos.Shared.Components.Icon>(859);
            builder.AddComponentParameter(860, "Name", "play");
            builder.AddComponentParameter(861, "Size", 11);
            builder.CloseComponent();
            builder.CloseElement();
        }

        if (item.IsBlocked)
        {
            builder.OpenElement(862, "span");
            builder.AddAttribute(863, "class", "cal-card-blocked-mark");
            builder.OpenComponent<Qualara.PointOfSale.OfflinePos.Shared.Components.Icon>(864);
            builder.AddComponentParameter(865, "Name", "alert");
            builder.AddComponentParameter(866, "Size", 11);
            builder.CloseComponent();
            builder.CloseElement();
        }

        // A state with no letter gets no badge; the full state name is shown as the badge's
        // tooltip.
        if (item.StateLetter.Length > 0)
        {
            builder.OpenElement(867, "span");
            builder.AddAttribute(868, "class", "cal-card-state");
            builder.AddAttribute(869, "title", item.StateName);
            builder.AddContent(870, item.StateLetter);
            builder.CloseElement();
        }

        builder.CloseElement(); // the time line

        // The headline on a line of its own, then the icon and the task title.
        if (item.Headline != null)
        {
            builder.OpenElement(871, "span");
            builder.AddAttribute(872, "class", "cal-card-headline");
            builder.AddContent(873, item.Headline);
            builder.CloseElement();
        }

        // The title line is drawn only when there is a title of its own or an icon to show, so a
        // card with neither has no empty line.
        if (item.HasOwnTitle || item.IconMediaItemId != null)
        {
            builder.OpenElement(874, "span");
            builder.AddAttribute(875, "class", "cal-card-title");
            // Known gives an image URL for the media id, or null, in which case the card shows the
            // title without an icon.
            var icon = item.IconMediaItemId is { } media ? Icons.Known(media) : null;
            if (icon != null)
            {
                builder.OpenElement(876, "span");
                builder.AddAttribute(877, "class", "cal-card-icon");
                // The icon is used as a mask over a block filled with the task colour, so it takes
                // that colour.
                builder.AddAttribute(878, "style",
                    $"background-color: {item.Color}; -webkit-mask-image: url('{icon}'); mask-image: url('{icon}')");
                builder.CloseElement();
            }

            if (item.HasOwnTitle)
            {
                builder.AddContent(879, item.Title);
            }

            builder.CloseElement();
        }

        if (item.Customer != null)
        {
            builder.OpenElement(880, "span");
            builder.AddAttribute(881, "class", "cal-card-customer");
            builder.AddContent(882, item.Customer);
            builder.CloseElement();
        }

        // The sales order and the reference.
        if (item.SalesOrder != null || item.Reference != null)
        {
            builder.OpenElement(883, "span");
            builder.AddAttribute(884, "class", "cal-card-order");
            // Missing parts are null and are dropped by OfType<string>, so only the order gives
            // "Salgsordre: 12", and both give "Salgsordre: 12 · " followed by the reference.
            builder.AddContent(885, string.Join(" · ", new[]
            {
                item.SalesOrder != null ? T.Format("Salgsordre: {0}", item.SalesOrder) : null,
                item.Reference
            }.OfType<string>()));
            builder.CloseElement();
        }

        builder.CloseElement(); // the card
    };

    /// <summary>One task laid out by its time: its height is its duration.</summary>
    private RenderFragment Placed(
        CalendarItem item, int? person, double scale, int lane, int lanes, DateOnly day) =>
        builder =>
        {
            // From is read without a check, so Placed must only get timed items; BuildDay passes
            // only items with IsTimed.
            var local = item.From!.Value.LocalDateTime;
            // A task that began on an earlier day is clipped to start at midnight (0); otherwise
            // its start is its minutes after midnight, e.g. 09:30 gives 570.
            var begins = DateOnly.FromDateTime(local) < day ? 0 : local.Hour * 60 + local.Minute;
            // Every task takes at least 15 minutes and is cut off at midnight (1440): 570 with 45
            // minutes ends at 615, and 1430 with 60 ends at 1440.
            var ends = Math.Min(1440, begins + Math.Max(item.Minutes, 15));
            // The height is the minutes times pixels per minute, less 2 for a gap, and never under
            // 22; at 2 px a minute, 570 to 615 gives 88.
            var height = Math.Max(22d, (ends - begins) * scale - 2);
            // Sequence numbers are fixed literals per source position, as Blazor's diff expects;
            // keep them constant and unique when adding elements.
            builder.OpenElement(886, "div");
            // Cards under 50 pixels get cal-short so the stylesheet can draw a tighter card.
            builder.AddAttribute(887, "class", "cal-placed " + (height < 50 ? "cal-short" : ""));
            // Overlapping tasks share the column in equal lanes: lane 1 of 3 starts at 33.33% plus
            // 2px and is 33.33% minus 4px wide, leaving a gap on both sides.
            builder.AddAttribute(888, "style", $"top: {Px(begins * scale)}; height: {Px(height)}; " +
                                      $"left: calc({Pct(lane * 100d / lanes)} + 2px); width: calc({Pct(100d / lanes)} - 4px)");
            builder.AddContent(889, Card(item, person, false));
            builder.CloseElement();
        };

    /// <summary>The now-line, on today only.</summary>
    private RenderFragment NowLine(DateOnly day, double scale) => builder =>
    {
        // The line is drawn only when the given day is today by the injected clock, so other days
        // render nothing.
        if (day != DateOnly.FromDateTime(Time.GetLocalNow().Date))
        {
            return;
        }

        var now = Time.GetLocalNow().DateTime;
        builder.OpenElement(890, "div");
        builder.AddAttribute(891, "class", "cal-now");
        // The line sits at the minutes since midnight times the same scale as the cards, e.g.
        // 14:00 gives 840 × scale.
        builder.AddAttribute(892, "style", $"top: {Px((now.Hour * 60 + now.Minute) * scale)}");
        builder.CloseElement();
    };

    /// <summary>A day: a fixed head, then the grid scrolling on its own.</summary>
    private void BuildDay(RenderTreeBuilder builder)
    {
        var columns = Columns;
        var rows = 1440 / _slot;
        // Pixels per minute: one row of DayRowHeight pixels spans _slot minutes, so halving the
        // slot doubles the scale.
        var scale = (double)DayRowHeight / _slot;
        // Filtered once and turned into a list, since every column below goes through it several
        // times.
        var items = Visible(_period.Items).ToList();

        builder.OpenElement(652, "div");
        builder.AddAttribute(653, "class", "cal-day");
        builder.AddAttribute(654, "style", $"--cal-columns: {columns.Count}");

        // A fixed head: the day, who is at work and their hours.
        builder.OpenElement(655, "div");
        builder.AddAttribute(656, "class", "cal-day-head");
        // An empty gutter cell keeps the head aligned with the time gutter in the grid below.
        builder.AddMarkupContent(657, "<div class=\"cal-gutter\"></div>");
        foreach (var person in columns)
        {
            var shift = _period.Shift(person.UserId, _date);
            builder.OpenElement(658, "div");
            builder.AddAttribute(659, "class", "cal-person");
            builder.OpenElement(660, "strong");
            builder.AddContent(661, person.Name);
            builder.CloseElement();
            // A column with user id 0 shows only its name, without shift or hours.
            if (person.UserId != 0)
            {
                builder.OpenElement(662, "small");
                builder.AddContent(663, ShiftText(shift));
                builder.AddMarkupContent(664, " · ");
                builder.AddContent(665, Hours(_period.Logged(person.UserId, _date)));
                builder.AddContent(666, "/");
                // Shown as the shift text, then logged hours over the shift's norm, e.g. "07-15 ·
                // 3,5/7,5"; a missing shift passes null to Hours.
                builder.AddContent(667, Hours(shift?.NormMinutes));
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement(); // day-head

        // The floating row, also fixed: tasks belonging to the day but to no hour.
        builder.AddMarkupContent(668, "\n\t\t\t");
        builder.OpenElement(669, "div");
        builder.AddAttribute(670, "class", "cal-day-floating");
        builder.OpenElement(671, "div");
        builder.AddAttribute(672, "class", "cal-gutter");
        builder.OpenElement(673, "small");
        builder.AddContent(674, T["Flydende"]);
        builder.CloseElement();
        builder.CloseElement();
        foreach (var person in columns)
        {
            builder.OpenElement(675, "div");
            builder.AddAttribute(676, "class", "cal-floating-cell " + (_moving != null ? "cal-drop" : ""));
            builder.AddAttribute(677, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => TapAsync(Start(_date), true, person.UserId)));
            // The browser drops only onto an element whose dragover default is prevented, so
            // without this the cell refuses drops.
            builder.AddEventPreventDefaultAttribute(678, "ondragover", true);
            builder.AddAttribute(679, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this,
                () => DragDropAsync(Start(_date), true, person.UserId)));
            // On a day where OnlyAllDay holds, the floating cell stays empty because the same
            // untimed tasks fill the column below, so no card shows twice.
            foreach (var item in OnlyAllDay(items, _date, person.UserId)
                         ? []
                         : items.Where(it => !it.IsTimed && OnDay(it, _date) && it.IsAssignedTo(person.UserId)))
            {
                builder.AddContent(680, Card(item, person.UserId, true));
            }

            builder.CloseElement();
        }

        builder.CloseElement(); // floating row

        // The grid scrolls beneath them.
        builder.AddMarkupContent(681, "\n\t\t\t");
        builder.OpenElement(682, "div");
        builder.AddAttribute(683, "class", "cal-scroll");
        // The scroll container is captured into _scroller.
        builder.AddElementReferenceCapture(684, value => _scroller = value);
        builder.OpenElement(685, "div");
        builder.AddAttribute(686, "class", "cal-day-grid");
        builder.AddAttribute(687, "style", $"height: {Px(rows * DayRowHeight)}");
        builder.OpenElement(688, "div");
        builder.AddAttribute(689, "class", "cal-gutter");
        for (var row = 0; row < rows; row++)
        {
            var minutes = row * _slot;
            builder.OpenElement(690, "div");
            builder.AddAttribute(691, "class", "cal-time");
            builder.AddAttribute(692, "style", $"height: {Px(DayRowHeight)}");
            // With slots under an hour every row is labelled, e.g. row 3 at 30 minutes reads
            // 01:30; otherwise only rows on a full hour get a label.
            builder.AddContent(693, minutes % 60 == 0 || _slot < 60
                ? $"{minutes / 60:00}:{minutes % 60:00}"
                : "");
            builder.CloseElement();
        }

        builder.CloseElement();

        foreach (var person in columns)
        {
            var shift = _period.Shift(person.UserId, _date);
            builder.OpenElement(694, "div");
            builder.AddAttribute(695, "class", "cal-column");
            builder.AddAttribute(696, "style", $"--cal-row: {Px(DayRowHeight)}");

            // The hours the person is not at work.
            if (shift is { StartMinutes: { } begins, EndMinutes: { } ends })
            {
                builder.OpenElement(697, "div");
                builder.AddAttribute(698, "class", "cal-off");
                // A shift starting at 07:00 (420 minutes) shades the top 420 × scale pixels.
                builder.AddAttribute(699, "style", $"top: 0; height: {Px(begins * scale)}");
                builder.CloseElement();
                builder.AddMarkupContent(700, "\n\t\t\t\t\t\t\t\t");
                builder.OpenElement(701, "div");
                builder.AddAttribute(702, "class", "cal-off");
                builder.AddAttribute(703, "style", $"top: {Px(ends * scale)}; bottom: 0");
                builder.CloseElement();
            }

            // The slots that take a card, each with the time of the point it opens.
            for (var row = 0; row < rows; row++)
            {
                // Declared inside the loop, so each slot's handlers capture their own start time
                // rather than the last row's.
                var at = LocalDay.At(_date, TimeSpan.FromMinutes(row * _slot));
                builder.OpenElement(704, "div");
                builder.AddAttribute(705, "class", "cal-slot " + (_moving != null ? "cal-drop" : ""));
                builder.AddAttribute(706, "style", $"top: {Px(row * DayRowHeight)}; height: {Px(DayRowHeight)}");
                builder.AddAttribute(707, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => TapAsync(at, false, person.UserId)));
                builder.AddEventPreventDefaultAttribute(708, "ondragover", true);
                builder.AddAttribute(709, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this,
                    () => DragDropAsync(at, false, person.UserId)));
                builder.CloseElement();
            }

            // Every task with a time for the day, laid out in the columns.
            foreach (var (item, lane, lanes) in
                     Lanes(items.Where(it => it.IsTimed && OnDay(it, _date) && it.IsAssignedTo(person.UserId))))
            {
                builder.AddContent(710, Placed(item, person.UserId, scale, lane, lanes, _date));
            }

            // On a day that asks for no hour, the tasks fill the column.
            if (OnlyAllDay(items, _date, person.UserId))
            {
                builder.OpenElement(711, "div");
                builder.AddAttribute(712, "class", "cal-allday-fill");
                foreach (var item in items.Where(it => !it.IsTimed && OnDay(it, _date) &&
                                                       it.IsAssignedTo(person.UserId)))
                {
                    builder.AddContent(713, Card(item, person.UserId, false));
                }

                builder.CloseElement();
            }

            // Added for every column, but it renders only when _date is today.
            builder.AddContent(714, NowLine(_date, scale));
            builder.CloseElement();
        }

        builder.CloseElement(); // day-grid
        builder.CloseElement(); // scroll
        builder.CloseElement(); // cal-day
    }

    /// <summary>
    /// Filter choices for the calendar; TimeOfDay holds a TimeModes id, 0 meaning the whole day,
    /// and unassigned tasks are shown by default.
    /// </summary>
    private sealed class CalendarFilter
    {
        public int TimeOfDay { get; set; }
        public bool OnlyOpen { get; set; }
        public bool Weekend { get; set; }
        public HashSet<int> TypeIds { get; set; } = [];
        public HashSet<int> UserIds { get; set; } = [];
        public bool ShowUnassigned { get; set; } = true;
    }

    /// <summary>
    /// Input for a new task; the title starts empty rather than null, and a task is planned unless
    /// that is turned off.
    /// </summary>
    private sealed class NewTaskForm
    {
        public int TypeId { get; set; }
        public string? Headline { get; set; }
        public DateOnly Date { get; set; }
        public TimeOnly Time { get; set; }
        public int Minutes { get; set; }
        public bool Floating { get; set; }
        public int UserId { get; set; }
        public string Title { get; set; } = "";
        public bool Planned { get; set; } = true;
    }

    /// <summary>
    /// Input for logging time on one date, from one clock time to another, with an optional
    /// description.
    /// </summary>
    private sealed class LogForm
    {
        public DateOnly Date { get; set; }
        public TimeOnly From { get; set; }
        public TimeOnly To { get; set; }
        public string? Description { get; set; }
    }

    /// <summary>
    /// A time a task can be moved to, with a label; SwapWith names another task to trade places
    /// with, or null.
    /// </summary>
    private sealed record ScheduleOption(string Text, DateTimeOffset At, CalendarItem? SwapWith = null);
}
