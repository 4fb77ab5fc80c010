using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.Scheduling.Web.ServiceClients;
using Microsoft.AspNetCore.Components;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class CalendarPage : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Items that involve any selected person. Unassigned items are shown only when the
    /// filter asks for them.
    /// </summary>
    private IEnumerable<CalendarItem> Whose(IEnumerable<CalendarItem> items) =>
        items.Where(it => it.IsAssignedTo(0)
            ? _filter.ShowUnassigned
            : _filter.UserIds.Count == 0 || _filter.UserIds.Any(it.IsAssignedTo));
    /// <summary>
    /// Only a single selected person counts; none or several give null.
    /// </summary>
    private int? WhosePerson => _filter.UserIds.Count == 1 ? _filter.UserIds.First() : null;

    private Task OpenDayAsync(DateOnly day)
    {
        _date = day;
        _mode = CalendarMode.Day;
        return LoadAsync();
    }

    // Items sharing stretches of time sit side by side instead of stacking on top of each
    // other. Each item is packed into the first free "lane"; a lane is reusable once the items
    // placed in it end. `Lanes` gives every item in one such group the count of lanes the
    // group uses.
    private static List<(CalendarItem Item, int Lane, int Lanes)> Lanes(IEnumerable<CalendarItem> items)
    {
        var result = new List<(CalendarItem, int, int)>();
        var group = new List<(CalendarItem Item, int Lane, DateTimeOffset End)>();

        void Flush()
        {
            // Lanes are numbered from zero, so the lane count is the highest lane plus one, e.g.
            // lanes 0, 1 and 0 give 2.
            var lanes = group.Count == 0 ? 1 : group.Max(it => it.Lane) + 1;
            result.AddRange(group.Select(it => (it.Item, it.Lane, lanes)));
            group.Clear();
        }

        // MinValue means nothing in the group is still running, so the first item never flushes an
        // empty group and each new group starts clean.
        var lastEnd = DateTimeOffset.MinValue;
        // Sorting by start and then longest first puts the longest item of a shared start in the
        // lowest lane.
        foreach (var item in items.OrderBy(it => it.From).ThenByDescending(it => it.Minutes))
        {
            // Every item passed in is expected to have a start; an item without one throws here.
            var from = item.From!.Value;
            // A gap with nothing still running is the only place a group can end.
            if (group.Count > 0 && from >= lastEnd) { Flush(); lastEnd = DateTimeOffset.MinValue; }

            // Short items are drawn with a minimum length, so the packing below uses the end
            // they are actually drawn at.
            var end = from.AddMinutes(Math.Max(item.Minutes, 15));
            var lane = 0;
            while (group.Any(it => it.Lane == lane && it.End > from)) lane++;
            group.Add((item, lane, end));
            if (end > lastEnd) lastEnd = end;
        }
        // The last group is never closed inside the loop, so it is flushed here; with no items
        // this adds nothing.
        Flush();
        return result;
    }

    /// <summary>
    /// Monday is the first day: Sunday (0) steps back 6 days, Monday (1) steps back 0 and Saturday
    /// (6) steps back 5.
    /// </summary>
    private static DateOnly Monday(DateOnly date) => date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
    private static DateTimeOffset Start(DateOnly date) => LocalDay.Start(date);
    /// <summary>
    /// Items without a start fall back to their occurrence date.
    /// </summary>
    private static DateTimeOffset Day(CalendarItem item) => Start(DateOnly.FromDateTime((item.From ?? item.OccurrenceDate).LocalDateTime));
    private static bool OnDay(CalendarItem item, DateOnly day)
    {
        if (item.From is not { } from) return false;
        var a = DateOnly.FromDateTime(from.LocalDateTime);
        if (!item.IsAllDay || item.To is not { } to) return a == day;
        // An all-day end is exclusive, so one tick is taken off; an item ending at midnight covers
        // only the days before it.
        var b = DateOnly.FromDateTime(to.LocalDateTime.AddTicks(-1));
        // An end before the start still counts the start day.
        return day >= a && day <= (b < a ? a : b);
    }
    private string ShortTime(CalendarItem item)
    {
        if (item is { IsTimed: true, From: { } from })
        {
            return Clock(from.LocalDateTime) + "–" + Clock(from.LocalDateTime.AddMinutes(item.Minutes));
        }
        return item.From is null ? T["Ikke planlagt"] : item.IsFloating ? T["Flydende"] : T["Hele dagen"];
    }
    private string TimeText(CalendarItem item) => item.From is not { } time
        ? T["Ikke planlagt"]
        : Capitalize(time.LocalDateTime.ToString("ddd d. MMM", CultureInfo.CurrentCulture)) + " · " + ShortTime(item);

    /// <summary>
    /// Empty and blank entries are left out, so missing fields leave no blank lines.
    /// </summary>
    private string Tooltip(CalendarItem item) => string.Join(Environment.NewLine, new[]
    {
        item.Headline,
        item.Title,
        TimeText(item),
        item.StateName is null ? null : T.Format("Status: {0}", item.StateName),
        item.Customer,
        item.SalesOrder is null ? null : T.Format("Salgsordre: {0}", item.SalesOrder),
        item.Reference is null ? null : T.Format("Reference: {0}", item.Reference),
        item.IsTimerRunning ? T["Tidstagning i gang"] : null,
        item.IsBlocked ? T["Blokeret: en linje på salgsordren har en blokerende tilstand"] : null,
    }.Where(it => !string.IsNullOrWhiteSpace(it)));

    private string AssigneesText(CalendarItem item)
    {
        if (item.Assignees.Count == 0) return T["Ikke tildelt"];
        return string.Join(", ", item.Assignees.Select(it =>
            _people.FirstOrDefault(person => person.UserId == it.UserId)?.Name
            ?? _otherNames.GetValueOrDefault(it.UserId)
            ?? T.Format("Bruger {0}", it.UserId)));
    }
    private string ShiftText(CalendarShift? shift) =>
        shift?.StartMinutes is { } start && shift.EndMinutes is { } end
            ? $"{start / 60:00}:{start % 60:00}–{end / 60:00}:{end % 60:00}"
            : T["Ingen vagt"];

    private static string Capitalize(string text) =>
        text.Length == 0 ? text : char.ToUpper(text[0], CultureInfo.CurrentCulture) + text[1..];
    /// <summary>
    /// Quoting the colon keeps it from being swapped for a culture's time separator.
    /// </summary>
    private static string Clock(DateTime time) => time.ToString("HH':'mm", CultureInfo.InvariantCulture);
    /// <summary>
    /// Hours are not padded, e.g. 125 gives 2:05 and 45 gives 0:45.
    /// </summary>
    private static string Hours(int? minutes) => minutes is { } ? $"{minutes / 60}:{minutes % 60:00}" : "–";

    /// <summary>
    /// From one hour upward only whole hours are shown, so 90 gives 1 t.
    /// </summary>
    private string SlotText(int minutes) =>
        minutes >= 60 ? T.Format("{0} t.", minutes / 60) : T.Format("{0} min.", minutes);
    /// <summary>
    /// Invariant culture keeps a dot as the decimal sign, which CSS needs.
    /// </summary>
    private static string Px(double value) => $"{value.ToString("0.##", CultureInfo.InvariantCulture)}px";
    private static string Pct(double value) => $"{value.ToString("0.###", CultureInfo.InvariantCulture)}%";

    /// <summary>A <see cref="TaskStateKind"/> as the tone of its badge.</summary>
    private static string Tone(TaskStateKind kind) => kind switch
    {
        TaskStateKind.InProgress => "info",
        TaskStateKind.Done => "ok",
        _ => "neutral",
    };

    // Turns HTML into plain text: line breaks and block ends become newlines, all other tags
    // are removed and entities are decoded. Blank input gives an empty string.
    private static string PlainText(string html) => string.IsNullOrWhiteSpace(html) ? ""
        : WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, "<(br|/p|/div|/li)[^>]*>", "\n", RegexOptions.IgnoreCase), "<[^>]+>", "")).Trim();
}
