/*
 * Builds the calendar's week, time-grid and month views as hand-written render fragments, reading
 * the loaded period, filter, mode and date from the rest of the partial class. Each view first
 * narrows the period's items, then writes a header row and one cell per day (and, in the week
 * view, per person). Every cell's click and drop go to the tap and drag-drop handlers with that
 * cell's date and person. While _moving is set, every drop target gets "cal-drop". The views
 * dereference _period with "!", so a period must be loaded before they render.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class CalendarPage : IAsyncDisposable
{
	/// <summary>
	/// The day view is the day grid for the current date, one column per person the filter shows.
	/// </summary>
	private RenderFragment DayView() => __builder => BuildDay(__builder);

	/// <summary>
	/// A person-by-day table: a header row of dates, then one row per entry in Columns, each cell
	/// holding that person's shift summary and cards for the day.
	/// </summary>
	private RenderFragment WeekView() => __builder =>
	{
		var monday = Monday(_date);
		// Starts at Monday(_date) and spans five days, or seven when the weekend filter is on, so
		// a week without weekend runs Monday to Friday.
		var days = Enumerable.Range(0, _filter.Weekend ? 7 : 5).Select(monday.AddDays).ToList();
		// Materialized once so every cell filters the same list instead of re-running Visible per
		// cell.
		var items = Visible(_period!.Items).ToList();
		var today = DateOnly.FromDateTime(Time.GetLocalNow().Date);

		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "cal-week");
		// Hands the column count (5 or 7) to the stylesheet through a CSS variable.
		__builder.AddAttribute(2, "style", $"--cal-days: {days.Count}");

		__builder.OpenElement(3, "div");
		__builder.AddAttribute(4, "class", "cal-week-row cal-week-head");
		// Empty corner above the name column keeps the date headers aligned with the person rows.
		__builder.AddMarkupContent(5, "<div class=\"cal-week-name\"></div>");
		foreach (var day in days)
		{
			__builder.OpenElement(6, "div");
			__builder.AddAttribute(7, "class", $"cal-week-day {(day == today ? "cal-today" : "")}");
			// "ddd d/M" gives the short weekday, day and month number, with "/" replaced by the
			// culture's date separator.
			__builder.AddContent(8, Capitalize(day.ToString("ddd d/M")));
			__builder.CloseElement();
		}
		__builder.CloseElement();

		foreach (var person in Columns)
		{
			__builder.OpenElement(9, "div");
			__builder.AddAttribute(10, "class", "cal-week-row");
			__builder.OpenElement(11, "div");
			__builder.AddAttribute(12, "class", "cal-week-name");
			__builder.OpenElement(13, "strong");
			__builder.AddContent(14, person.Name);
			__builder.CloseElement();
			__builder.CloseElement();

			foreach (var day in days)
			{
				// Looked up for every cell but only shown for a non-zero person id.
				var shift = _period!.Shift(person.UserId, day);
				__builder.OpenElement(15, "div");
				__builder.AddAttribute(16, "class", $"cal-week-cell {(day == today ? "cal-today" : "")} {(_moving is not null ? "cal-drop" : "")} {(OnlyAllDay(items, day, person.UserId) ? "cal-allday-only" : "")}");
				// The foreach variables are fresh per iteration, so each cell's handler keeps its
				// own day and person.
				__builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TapDayAsync(day, person.UserId)));
				// Cancelling the default dragover lets the browser accept a drop here; without it
				// the ondrop handler never fires.
				__builder.AddEventPreventDefaultAttribute(18, "ondragover", true);
				__builder.AddAttribute(19, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, () => DragDropOnDayAsync(day, person.UserId)));

				if (person.UserId != 0)
				{
					__builder.OpenElement(20, "small");
					__builder.AddAttribute(21, "class", "cal-week-shift");
					__builder.AddContent(22, ShiftText(shift));
					__builder.AddMarkupContent(23, " · ");
					// Reads as shift text, then logged hours over norm hours; with no shift the
					// norm is passed as null.
					__builder.AddContent(24, Hours(_period.Logged(person.UserId, day)));
					__builder.AddContent(25, "/");
					__builder.AddContent(26, Hours(shift?.NormMinutes));
					__builder.CloseElement();
				}

				// Untimed items sort first (false before true), then timed ones by start.
				foreach (var item in items.Where(it => OnDay(it, day) && it.IsAssignedTo(person.UserId)).OrderBy(it => it.IsTimed).ThenBy(it => it.From))
				{
					__builder.AddContent(27, Card(item, person.UserId, true));
				}
				__builder.CloseElement();
			}
			__builder.CloseElement();
		}
		__builder.CloseElement();
	};

	private RenderFragment TimeGridView() => __builder =>
	{
		// Range's end is exclusive: the day count is until minus from, so Monday the 3rd to Monday
		// the 10th yields seven days.
		var (from, until) = Range;
		var days = Enumerable.Range(0, until.DayNumber - from.DayNumber)
			.Select(from.AddDays)
			.Where(it => _filter.Weekend || _mode != CalendarMode.Week || it.DayOfWeek is not (DayOfWeek.Saturday or DayOfWeek.Sunday))
			.ToList();
		// Unlike the week view, items here also pass through Whose, since these views show one
		// person's calendar (WhosePerson).
		var items = Whose(Visible(_period!.Items)).ToList();
		// The same width goes to both Placed and NowLine.
		var width = 1.6;
		var today = DateOnly.FromDateTime(Time.GetLocalNow().Date);

		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "cal-agenda");
		__builder.AddAttribute(2, "style", $"--cal-days: {days.Count}");

		__builder.OpenElement(3, "div");
		__builder.AddAttribute(4, "class", "cal-agenda-head");
		__builder.AddMarkupContent(5, "<div class=\"cal-gutter\"></div>");
		foreach (var day in days)
		{
			__builder.OpenElement(6, "div");
			__builder.AddAttribute(7, "class", $"cal-agenda-day {(day == today ? "cal-today" : "")}");
			__builder.OpenElement(8, "small");
			__builder.AddContent(9, Capitalize(day.ToString("ddd")));
			__builder.CloseElement();
			// A newline between the weekday and date spans keeps whitespace between the two inline
			// elements.
			__builder.AddMarkupContent(10, "\n");
			__builder.OpenElement(11, "span");
			__builder.AddAttribute(12, "class", "cal-agenda-date");
			__builder.AddContent(13, day.Day);
			__builder.CloseElement();
			__builder.CloseElement();
		}
		__builder.CloseElement();

		// Hele dagene kører øverst, uden for slot-rasteret
		__builder.OpenElement(14, "div");
		__builder.AddAttribute(15, "class", "cal-agenda-allday");
		__builder.OpenElement(16, "div");
		__builder.AddAttribute(17, "class", "cal-gutter");
		__builder.OpenElement(18, "small");
		__builder.AddContent(19, T["Hele dagen"]);
		__builder.CloseElement();
		__builder.CloseElement();
		foreach (var day in days)
		{
			__builder.OpenElement(20, "div");
			__builder.AddAttribute(21, "class", $"cal-floating-cell {(_moving is not null ? "cal-drop" : "")}");
			// All-day cells pass true to TapAsync and DragDropAsync; the half-hour slots below
			// pass false.
			__builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TapAsync(Start(day), true, WhosePerson)));
			__builder.AddEventPreventDefaultAttribute(23, "ondragover", true);
			__builder.AddAttribute(24, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, () => DragDropAsync(Start(day), true, WhosePerson)));
			// Only untimed items sit in this row; timed ones go into the hour grid.
			foreach (var item in items.Where(it => !it.IsTimed && OnDay(it, day)))
			{
				__builder.AddContent(25, Card(item, WhosePerson, true));
			}
			__builder.CloseElement();
		}
		__builder.CloseElement();

		__builder.OpenElement(26, "div");
		__builder.AddAttribute(27, "class", "cal-scroll");
		__builder.AddElementReferenceCapture(28, value => _scroller = value);
		__builder.OpenElement(29, "div");
		__builder.AddAttribute(30, "class", "cal-agenda-grid");
		// The grid is 24 hour-heights tall, so with an HourHeight of 48 it is 1152 high.
		__builder.AddAttribute(31, "style", $"height: {Px(24 * HourHeight)}");

		__builder.OpenElement(32, "div");
		__builder.AddAttribute(33, "class", "cal-gutter");
		for (var hour = 0; hour < 24; hour++)
		{
			__builder.OpenElement(34, "div");
			__builder.AddAttribute(35, "class", "cal-time");
			__builder.AddAttribute(36, "style", $"height: {Px(HourHeight)}");
			// Midnight is left blank; the other rows read 01:00 to 23:00.
			__builder.AddContent(37, hour == 0 ? "" : $"{hour:00}:00");
			__builder.CloseElement();
		}
		__builder.CloseElement();

		foreach (var day in days)
		{
			__builder.OpenElement(38, "div");
			__builder.AddAttribute(39, "class", "cal-column cal-agenda-column");
			__builder.AddAttribute(40, "style", $"--cal-row: {Px(HourHeight)}");
			// 48 half-hour slots per day; slot n starts at n×30 minutes and n/2 hour-heights down,
			// so slot 19 is 09:30 at 9.5 hour-heights.
			for (var half = 0; half < 48; half++)
			{
				// Declared inside the loop body so each slot's handler captures its own time
				// rather than a shared loop variable.
				var at = LocalDay.At(day, TimeSpan.FromMinutes(half * 30));
				__builder.OpenElement(41, "div");
				__builder.AddAttribute(42, "class", $"cal-slot {(_moving is not null ? "cal-drop" : "")}");
				__builder.AddAttribute(43, "style", $"top: {Px(half * HourHeight / 2)}; height: {Px(HourHeight / 2)}");
				__builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TapAsync(at, false, WhosePerson)));
				__builder.AddEventPreventDefaultAttribute(45, "ondragover", true);
				__builder.AddAttribute(46, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, () => DragDropAsync(at, false, WhosePerson)));
				__builder.CloseElement();
			}

			// Each timed item arrives with its lane index and lane count, which Placed uses to
			// position the card beside others in that day.
			foreach (var (item, lane, lanes) in Lanes(items.Where(it => it.IsTimed && OnDay(it, day))))
			{
				__builder.AddContent(47, Placed(item, WhosePerson, width, lane, lanes, day));
			}
			// Written into every day column after the cards.
			__builder.AddContent(48, NowLine(day, width));
			__builder.CloseElement();
		}
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.CloseElement();
	};

	private RenderFragment MonthView() => __builder =>
	{
		// Only the start of Range is used; the grid is always 42 cells (six rows of seven), and
		// the first seven days name the weekday headers.
		var (from, _) = Range;
		var items = Whose(Visible(_period!.Items)).ToList();
		var today = DateOnly.FromDateTime(Time.GetLocalNow().Date);

		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "cal-month");
		for (var i = 0; i < 7; i++)
		{
			__builder.OpenElement(2, "div");
			__builder.AddAttribute(3, "class", "cal-month-weekday");
			__builder.AddContent(4, Capitalize(from.AddDays(i).ToString("ddd")));
			__builder.CloseElement();
		}

		for (var i = 0; i < 42; i++)
		{
			var day = from.AddDays(i);
			// Days from neighbouring months stay in the grid but get "cal-month-other".
			var inMonth = day.Month == _date.Month;
			var chips = items.Where(it => OnDay(it, day)).OrderBy(it => it.IsTimed).ThenBy(it => it.From).ToList();

			__builder.OpenElement(5, "div");
			__builder.AddAttribute(6, "class", $"cal-month-cell {(inMonth ? "" : "cal-month-other")} {(day == today ? "cal-today" : "")} {(chips.Count > 0 ? "cal-month-busy" : "")} {(_moving is not null ? "cal-drop" : "")}");
			__builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TapDayAsync(day, WhosePerson)));
			__builder.AddEventPreventDefaultAttribute(8, "ondragover", true);
			__builder.AddAttribute(9, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, () => DragDropOnDayAsync(day, WhosePerson)));

			__builder.OpenElement(10, "div");
			__builder.AddAttribute(11, "class", "cal-month-top");
			// Klik på tallet går til dagen, ikke til en ny opgave
			__builder.OpenElement(12, "button");
			__builder.AddAttribute(13, "class", "cal-month-date");
			__builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDayAsync(day)));
			// Stopping propagation keeps the enclosing cell's TapDayAsync from firing as well.
			__builder.AddEventStopPropagationAttribute(15, "onclick", true);
			__builder.AddContent(16, day.Day);
			__builder.CloseElement();
			if (chips.Count > 0)
			{
				__builder.OpenElement(17, "span");
				__builder.AddAttribute(18, "class", "cal-month-count");
				__builder.AddAttribute(19, "title", T.Format("{0} opgaver", chips.Count));
				__builder.AddContent(20, chips.Count);
				__builder.CloseElement();
				__builder.AddMarkupContent(21, "\n");
				__builder.OpenElement(22, "span");
				__builder.AddAttribute(23, "class", "cal-month-dots");
				// At most five dots, one per distinct item colour.
				foreach (var color in chips.Select(it => it.Color).Distinct().Take(5))
				{
					__builder.OpenElement(24, "i");
					__builder.AddAttribute(25, "style", $"background: {color}");
					__builder.CloseElement();
				}
				__builder.CloseElement();
			}
			__builder.CloseElement();

			// Three chips are shown; the rest collapse into the "+N" button below, so five items
			// show three chips and "+2".
			foreach (var item in chips.Take(3))
			{
				__builder.OpenElement(26, "button");
				__builder.AddAttribute(27, "class", $"cal-chip {(item.IsBlocked ? "cal-chip-blocked" : "")}");
				__builder.AddAttribute(28, "style", $"--cal-color: {item.Color}");
				__builder.AddAttribute(29, "title", Tooltip(item));
				__builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(item, WhosePerson)));
				// Propagation is stopped only when nothing is being moved; during a move the click
				// also reaches the cell's TapDayAsync.
				__builder.AddEventStopPropagationAttribute(31, "onclick", _moving is null);
				if (item.IsTimed)
				{
					__builder.OpenElement(32, "span");
					__builder.AddAttribute(33, "class", "cal-chip-time");
					// Timed items are taken to have a From value here.
					__builder.AddContent(34, Clock(item.From!.Value.LocalDateTime));
					__builder.CloseElement();
				}
				if (item.IsTimerRunning)
				{
					__builder.OpenElement(35, "span");
					__builder.AddAttribute(36, "class", "cal-card-timer");
					__builder.OpenComponent<Icon>(37);
					__builder.AddComponentParameter(38, "Name", "play");
					__builder.AddComponentParameter(39, "Size", 10);
					__builder.CloseComponent();
					__builder.CloseElement();
				}
				__builder.AddContent(40, item.Title);
				__builder.CloseElement();
			}

			if (chips.Count > 3)
			{
				__builder.OpenElement(41, "button");
				__builder.AddAttribute(42, "class", "pos-link cal-more");
				__builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDayAsync(day)));
				__builder.AddEventStopPropagationAttribute(44, "onclick", true);
				__builder.AddContent(45, T.Format("+{0} mere", chips.Count - 3));
				__builder.CloseElement();
			}
			__builder.CloseElement();
		}
		__builder.CloseElement();
	};

	/// <summary>
	/// True only when the person has at least one item that day and every one of them is all-day;
	/// an empty day gives false. Used for the "cal-allday-only" cell class.
	/// </summary>
	private bool OnlyAllDay(IReadOnlyList<CalendarItem> items, DateOnly day, int person)
	{
		var on = items.Where(it => OnDay(it, day) && it.IsAssignedTo(person)).ToList();

		return on.Count > 0 && on.All(it => it.IsAllDay);
	}
}
