/*
 * Shows the time registered on one day. It starts at today and moves a day back or forward, but
 * never past today. Each date change calls LoadAsync, which asks the day service for the view,
 * passes whether the session is online, and stores the returned day and fetch time. A version
 * counter drops results, errors and busy resets from any load overtaken by a later one, so fast
 * taps on the arrows cannot leave an older day under a newer heading. Minute counts are rendered
 * as hours and minutes, and the empty-state text depends on the busy and online flags.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Components;

public class MyDayPage : ComponentBase
{
    /// <summary>
    /// Holds a date with zero time from GetLocalNow().Date, so it compares exactly with "today" in
    /// DayName and in the next-day button check.
    /// </summary>
    private DateTime _date;
    private Qualara.PointOfSale.OfflinePos.Mobile.MyDay.DayView? _day;
    private DateTimeOffset? _fetchedAt;
    private string? _loadError;
    private bool _busy;
    /// <summary>
    /// Incremented by every LoadAsync; only the load holding the current value may write results or
    /// state.
    /// </summary>
    private int _loadVersion;

    [Inject] private SafeLoad Loader { get; set; } = null!;
    [Inject] private TimeProvider Clock { get; set; } = null!;
    [Inject] private SaperaSession Session { get; set; } = null!;
    [Inject] private Qualara.PointOfSale.OfflinePos.Mobile.MyDay.MyDayService MyDay { get; set; } = null!;
    [Inject] private Qualara.PointOfSale.OfflinePos.Shared.Components.UiErrors Errors { get; set; } = null!;
    [Inject] private Qualara.PointOfSale.OfflinePos.Store.Localization.Texts T { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mobile-page");

        builder.OpenRegion(2);
        RenderDayNavigation(builder);
        builder.CloseRegion();

        // The offline note needs both conditions: offline and a known fetch time for the data
        // shown.
        if (!Session.IsOnline && _fetchedAt is { } fetchedAt)
        {
            builder.OpenElement(3, "p");
            builder.AddAttribute(4, "class", "mobile-offline-note");
            builder.AddContent(5, T.Format("Offline — viser dagen som den var {0:dd-MM HH:mm}.", fetchedAt));
            builder.CloseElement();
        }
        if (_loadError is not null)
        {
            builder.OpenElement(6, "p");
            builder.AddAttribute(7, "class", "pos-error");
            builder.AddContent(8, _loadError);
            builder.CloseElement();
        }

        if (_day is { } day)
        {
            builder.OpenRegion(9);
            RenderDay(builder, day);
            builder.CloseRegion();
        }
        else
        {
            builder.OpenElement(10, "p");
            builder.AddAttribute(11, "class", "pos-empty");
            // Without a day, the text says whether a fetch is running, the server had nothing, or
            // the day was never fetched and needs a connection.
            builder.AddContent(12, _busy ? T["Henter …"] : Session.IsOnline ? T["Ingen data."] : T["Dagen er ikke hentet før — kræver forbindelse."]);
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private void RenderDayNavigation(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mobile-toolbar mobile-daynav");

        builder.OpenElement(2, "button");
        builder.AddAttribute(3, "class", "pos-secondary mobile-icon-button");
        builder.AddAttribute(4, "title", T["Dagen før"]);
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MoveAsync(-1)));
        AddIcon(builder, 6, "chevron-left", 22);
        builder.CloseElement();

        builder.OpenElement(7, "h2");
        builder.AddContent(8, DayName(_date));
        builder.CloseElement();

        builder.OpenElement(9, "button");
        builder.AddAttribute(10, "class", "pos-secondary mobile-icon-button");
        builder.AddAttribute(11, "title", T["Dagen efter"]);
        // Disabled once the shown date is today or later, so MoveAsync(1) cannot move into the
        // future through the UI.
        builder.AddAttribute(12, "disabled", _date >= Clock.GetLocalNow().Date);
        builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MoveAsync(1)));
        AddIcon(builder, 14, "chevron-right", 22);
        builder.CloseElement();

        builder.CloseElement();
    }

    private void RenderDay(RenderTreeBuilder builder, Qualara.PointOfSale.OfflinePos.Mobile.MyDay.DayView day)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mobile-day-summary");
        builder.OpenElement(2, "span");
        AddIcon(builder, 3, "clock", 18);
        builder.AddContent(4, T["I alt"]);
        builder.AddContent(5, " ");
        builder.OpenElement(6, "strong");
        builder.AddContent(7, Hours(day.Minutes));
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(8, "span");
        AddIcon(builder, 9, "file", 18);
        // With 1 entry the text reads "1 sag"; with 0 or 2 it uses "sager".
        builder.AddContent(10, day.Entries.Count);
        builder.AddContent(11, " ");
        builder.AddContent(12, day.Entries.Count == 1 ? T["sag"] : T["sager"]);
        builder.CloseElement();
        builder.CloseElement();

        foreach (var entry in day.Entries)
        {
            builder.OpenRegion(13);
            RenderEntry(builder, entry);
            builder.CloseRegion();
        }

        // A day with no entries still shows the summary line (for example "0:00 t" and "0 sager")
        // above this message.
        if (day.Entries.Count == 0)
        {
            builder.OpenElement(14, "p");
            builder.AddAttribute(15, "class", "pos-empty");
            builder.AddContent(16, T["Ingen tid registreret denne dag."]);
            builder.CloseElement();
        }
    }

    private void RenderEntry(RenderTreeBuilder builder, Qualara.PointOfSale.OfflinePos.Mobile.MyDay.DayEntry entry)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mobile-card");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "mobile-card-head");
        builder.OpenElement(4, "strong");
        builder.AddAttribute(5, "class", "mobile-order-customer");
        builder.AddContent(6, entry.Title);
        builder.CloseElement();
        builder.OpenComponent<StatusChip>(7);
        builder.AddComponentParameter(8, "Text", Hours(entry.Minutes));
        // Entries with no minutes get the neutral tone instead of info.
        builder.AddComponentParameter(9, "Tone", entry.Minutes > 0 ? "info" : "neutral");
        builder.AddComponentParameter(10, "IconName", "clock");
        builder.AddComponentParameter(11, "Class", "pos-state-plain");
        builder.CloseComponent();
        builder.CloseElement();

        if (!string.IsNullOrWhiteSpace(entry.Subtitle))
        {
            builder.OpenElement(12, "span");
            builder.AddAttribute(13, "class", "pos-muted");
            AddIcon(builder, 14, "user", 15);
            builder.AddContent(15, " ");
            builder.AddContent(16, entry.Subtitle);
            builder.CloseElement();
        }

        foreach (var work in entry.Worklogs)
        {
            builder.OpenElement(17, "small");
            builder.AddAttribute(18, "class", "mobile-worklog");
            // Start and end minutes can be null; Time then returns "", so only the dash remains
            // between them.
            builder.AddContent(19, Time(work.StartMinutes));
            builder.AddMarkupContent(20, "–");
            builder.AddContent(21, Time(work.EndMinutes));
            builder.AddMarkupContent(22, " · ");
            builder.AddContent(23, Hours(work.Minutes));
            builder.AddContent(24, string.IsNullOrWhiteSpace(work.Description) ? "" : " · " + work.Description);
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private static void AddIcon(RenderTreeBuilder builder, int sequence, string name, int size)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<Icon>(0);
        builder.AddComponentParameter(1, "Name", name);
        builder.AddComponentParameter(2, "Size", size);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected override async Task OnInitializedAsync()
    {
        // The first load is for today on the local clock; the rendered page shows "Henter …" until
        // it finishes.
        _date = Clock.GetLocalNow().Date;
        await LoadAsync();
    }

    private async Task MoveAsync(int days)
    {
        _date = _date.AddDays(days);
        await LoadAsync();
    }

    private async Task LoadAsync()
    {
        // The version and the date are captured before the await, so a later MoveAsync cannot
        // change which day this request asks for or which load may write its result.
        var version = ++_loadVersion;
        var date = _date;
        _busy = true;
        try
        {
            var error = await Loader.RunAsync(async () =>
            {
                var result = await MyDay.DayAsync(date, Session.IsOnline);
                // Only the newest load stores its result. For example, if load 1 for one day is
                // slow and load 2 for the previous day finishes first, load 2 writes, and load 1's
                // result is dropped because 1 no longer equals _loadVersion.
                if (version == _loadVersion) (_day, _fetchedAt) = result;
            });
            if (version == _loadVersion) _loadError = error;
        }
        finally
        {
            // An overtaken load leaves busy alone, because the newer load still running owns the
            // flag and clears it when it finishes.
            if (version == _loadVersion) _busy = false;
        }
    }

    private string DayName(DateTime date)
    {
        // Today and yesterday get words; any other date is formatted with Danish culture as
        // weekday, day number and month name.
        if (date == Clock.GetLocalNow().Date) return T["I dag"];
        if (date == Clock.GetLocalNow().Date.AddDays(-1)) return T["I går"];
        return date.ToString("dddd d. MMMM", System.Globalization.CultureInfo.GetCultureInfo("da-DK"));
    }

    /// <summary>
    /// Formats minutes since midnight as hh:mm; for example, 545 gives 9 and 5, which renders
    /// "09:05". Null gives an empty string.
    /// </summary>
    private static string Time(int? minutes) => minutes is { } m ? $"{m / 60:00}:{m % 60:00}" : "";

    /// <summary>
    /// Formats a duration with unpadded hours and no 24-hour wrap; for example, 545 gives "9:05 t"
    /// and 1500 gives "25:00 t".
    /// </summary>
    private static string Hours(int minutes) => $"{minutes / 60}:{minutes % 60:00} t";
}
