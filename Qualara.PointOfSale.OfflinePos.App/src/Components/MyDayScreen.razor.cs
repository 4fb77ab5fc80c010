/*
 * Shows the user's registered working time for an inclusive date range, and lets them log more
 * time and request approval. LoadAsync fetches the period from Days into _period, which the page
 * renders as figures, an order-row table and a general-task table. Three dialogs render from their
 * state fields: _timeline for drawing time on a day, _log for the log form, and _add for finding
 * an order and choosing or creating a task on it. A drawn rectangle moves from the timeline into
 * _drawn, survives the add-order steps, and is used up by LogTaskAsync when the log form opens.
 * Saves, fills and approval requests all end by calling LoadAsync, which picks the selection again
 * from the fresh rows. The browser timeline helper is imported after a render and reports the
 * drawn slots back through TimelinePicked.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Mobile.Tasks;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Scheduling.Web.ServiceClients;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// <i>Min dag</i>: the user's own <see cref="MyDayPeriod"/> between two dates,
/// with its figures and shortcuts, its orders and general tasks, and the
/// dialogs for logging time, adding an order and requesting approval.
/// </summary>
public class MyDayScreen : ComponentBase, IAsyncDisposable
{
	/// <summary>
	/// Raised with the selected row's sales order id when the open button is pressed. The button is
	/// disabled unless the selection has an order, and the handler relies on that.
	/// </summary>
	[Parameter] public EventCallback<int> OnOpenOrder { get; set; }
	/// <summary>
	/// Every "now" and "today" here comes from this clock: the default period, the shortcuts, the
	/// log form's default times and the timeline's first scroll position.
	/// </summary>
	[Inject] TimeProvider Time { get; set; } = null!;
	[Inject] IJSRuntime Js { get; set; } = null!;
	[Inject] JournalRunner Runner { get; set; } = null!;
	[Inject] TaskService Tasks { get; set; } = null!;
	/// <summary>
	/// IsOnline controls task fetching, uploading, approval, filling missing time and adding
	/// orders. IsLoggedIn controls fetching the hour products.
	/// </summary>
	[Inject] RegisterAccess Access { get; set; } = null!;
	[Inject] TaskCalendar Calendar { get; set; } = null!;
	[Inject] SalesOrders Orders { get; set; } = null!;
	[Inject] MyDays Days { get; set; } = null!;
	[Inject] UiErrors Errors { get; set; } = null!;
	[Inject] Texts T { get; set; } = null!;

	/// <summary>
	/// True while the full sales-order picker is shown over the add-order dialog. A pick or the
	/// picker's close clears it.
	/// </summary>
	private bool _picker;
	/// <summary>
	/// Start of the inclusive period. DatesAsync swaps the two dates when needed so that _from
	/// never comes after _to, and every shortcut yields an ordered pair.
	/// </summary>
	private DateOnly _from;
	private DateOnly _to;
	/// <summary>
	/// Null until the first load succeeds. A failed reload leaves the previous period in place,
	/// because the field is assigned only when the fetch returns.
	/// </summary>
	private MyDayPeriod? _period;
	/// <summary>
	/// Row selections. LoadAsync picks them again from the fresh rows by their ids, so they survive
	/// a reload whenever the row is still listed.
	/// </summary>
	private MyDayRow? _selected;
	private MyDayGeneralTask? _selectedGeneral;
	/// <summary>
	/// Non-null exactly while the add-order dialog is shown. Its Step field decides which of the
	/// three steps renders.
	/// </summary>
	private AddForm? _add;
	/// <summary>
	/// Page-level error. _logError and _addError are shown inside their own dialogs, and _message
	/// is the success line under the header.
	/// </summary>
	private string? _error;
	private string? _message;
	private string? _logError;
	private string? _addError;
	/// <summary>
	/// True while a load, a fill or an approval request runs. The buttons that start these are
	/// disabled while it is set.
	/// </summary>
	private bool _busy;
	/// <summary>
	/// Non-null while the timeline dialog is open. It holds the date being drawn on and the drawn
	/// times once TimelinePicked reports them.
	/// </summary>
	private TimelineForm? _timeline;
	/// <summary>
	/// Reset to false whenever the dialog opens, so that OnAfterRenderAsync wires up the browser
	/// helper once for each new set of dialog elements.
	/// </summary>
	private bool _timelineAttached;
	/// <summary>
	/// Captured by BuildTimeline. They point at the slot column and its scroll container, and are
	/// only valid after the dialog has rendered.
	/// </summary>
	private ElementReference _timelineSlots;
	private ElementReference _timelineScroller;
	/// <summary>
	/// The drawn date and times, kept after the timeline closes. LogTaskAsync uses them up.
	/// CancelAdd and a completed log form clear them.
	/// </summary>
	private (DateOnly Date, TimeOnly From, TimeOnly To)? _drawn;
	/// <summary>
	/// The .NET reference the browser helper calls back through. It is created once and released in
	/// DisposeAsync.
	/// </summary>
	private DotNetObjectReference<MyDayScreen>? _self;
	/// <summary>
	/// Checked after the awaited import, so a component disposed while the import was in flight
	/// does not hand out a new callback reference.
	/// </summary>
	private bool _disposed;
	/// <summary>
	/// The imported calendar module. It is imported at most once per component, and reopening the
	/// dialog reuses it.
	/// </summary>
	private IJSObjectReference? _calendarJs;
	/// <summary>
	/// Lower-cased captions for an order and for orders. They keep these defaults when fetching the
	/// configured captions fails.
	/// </summary>
	private string _orderCaption = "salgsordre";
	private string _ordersCaption = "salgsordrer";

	/// <summary>
	/// The selected row's task; 0 for a selected row that has a sales order but
	/// no task, and null when nothing of the kind is selected.
	/// </summary>
	private int? SelectedTaskId =>
		_selected?.TaskId ?? (_selected?.SalesOrderId is not null ? 0 : null);

	/// <summary>
	/// Does nothing until the timeline dialog has rendered. Element references only point at real
	/// elements after a render, so the wiring cannot happen when _timeline is set.
	/// </summary>
	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (_timeline is null || _timelineAttached)
		{
			return;
		}
		// Attached on the first render the drawing can be on, and never again:
		// every later state change re-renders this component, and attaching on each
		// of them would stack handlers on the same element.
		_timelineAttached = true;

		try
		{
			// Imported lazily on the first opening, because the module is needed only by the
			// timeline.
			if (_calendarJs is null)
			{
				_calendarJs = await Js.InvokeAsync<IJSObjectReference>(
					"import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/calendar.js");
			}

			// The component can be disposed while the import await is pending. Going on would
			// create _self after DisposeAsync has already released it.
			if (_disposed)
			{
				return;
			}

			// One reference for the component's whole life; the result arrives
			// through TimelinePicked.
			_self ??= DotNetObjectReference.Create(this);
			// Hands the slot column and the callback reference to the helper's timeline function.
			// The result arrives later through TimelinePicked.
			await _calendarJs.InvokeVoidAsync("timeline", _timelineSlots, _self);

			// Scrolled to two hours before the present time.
			await _calendarJs.InvokeVoidAsync("scrollTo", _timelineScroller,
				Math.Max(0, ((Time.GetLocalNow().DateTime.Hour - TimelineStartHour - 2) * 4))
					* TimelineRowHeight);
		}
		catch (Exception e) when (e is JSDisconnectedException or TaskCanceledException) { }
	}

	public async ValueTask DisposeAsync()
	{
		// Set first, so an OnAfterRenderAsync still awaiting its import returns instead of using
		// the component.
		_disposed = true;
		// Releasing the reference stops the browser helper from calling TimelinePicked on a
		// disposed component.
		_self?.Dispose();
		if (_calendarJs is null)
		{
			return;
		}

		try
		{
			// Releases the imported module on the browser side. A module that was never imported
			// returns above.
			await _calendarJs.DisposeAsync();
		}
		catch (Exception e) when (e is JSDisconnectedException or TaskCanceledException)
		{
			// The browser is gone, so there is nothing left to release on its side.
		}
	}

	/// <summary>
	/// Called by the timeline helper with the first and last slot drawn; the form
	/// keeps them as times, the end being the end of the last slot.
	/// </summary>
	[JSInvokable]
	public Task TimelinePicked(int first, int last) => InvokeAsync(() =>
	{
		// The dialog may already be closed when the browser's callback arrives, for example after
		// Cancel. In that case the pick is dropped.
		if (_timeline is null)
		{
			return;
		}

		// Slots map to times through SlotTime, and the end takes the start of the slot after the
		// last one. With first 8 and last 11, From is 08:00 and To is 09:00.
		_timeline.From = SlotTime(first);
		_timeline.To = SlotTime(last + 1);
		// Needed because this runs from a browser call rather than a UI event, so no render would
		// follow by itself.
		StateHasChanged();
	});

	/// <summary>
	/// Slot 0 is 06:00, and each slot adds 15 minutes. Slot 59 starts at 20:45 and slot 60, used
	/// only as an end, is 21:00.
	/// </summary>
	private static TimeOnly SlotTime(int slot) =>
		new TimeOnly(TimelineStartHour, 0).AddMinutes(slot * 15);

	/// <summary>
	/// Opens the log form with what was drawn.
	/// </summary>
	private async Task LogDrawnAsync(int taskId, string title)
	{
		// With nothing drawn, the dialog stays open and no form opens.
		if (TakeDrawn() is false)
		{
			return;
		}
		// LogTaskAsync reads _drawn, which TakeDrawn has just filled, and puts the drawn date and
		// times on the new form in place of the defaults.
		await LogTaskAsync(taskId, title);
	}

	/// <summary>
	/// Opens the add-order dialog at its order step with what was drawn. The
	/// rectangle is kept until an order and a task are chosen — so that, amended
	/// as need be, it describes the period the new working time is logged over.
	/// </summary>
	private void AddOrderForDrawn()
	{
		// The rectangle stays in _drawn across the order search and the task choice. It reaches
		// the log form once LogTaskAsync is called from any of the add steps.
		if (TakeDrawn())
		{
			StartAddOrder();
		}
	}

	/// <summary>
	/// Leaves the add-order dialog, rectangle and all.
	/// </summary>
	private void CancelAdd()
	{
		// Both are cleared, so a later log form opened from a row gets the default times and not a
		// rectangle drawn earlier.
		_add = null;
		_drawn = null;
	}

	/// <summary>
	/// Closes the drawing, keeping what was drawn; false when there is nothing to
	/// keep.
	/// </summary>
	private bool TakeDrawn()
	{
		// Both ends are required. From and To are only set together, by TimelinePicked.
		if (_timeline?.From is not { } from || _timeline.To is not { } to)
		{
			return false;
		}

		// Uses the dialog's date, which the user may have changed after opening the dialog, not
		// the date it opened on.
		_drawn = (_timeline.Date, from, to);
		// Closing the dialog here means the next render shows the log form or add dialog without
		// the timeline behind it.
		_timeline = null;
		return true;
	}

	/// <summary>
	/// The period's working time already logged on a date, as (from, to, title) in
	/// minutes-since-midnight and the task's title. Read back from the stored
	/// tasks' worklogs.
	/// </summary>
	private IEnumerable<(int, int, string)> LoggedOn(DateOnly date)
	{
		// Deduplicated by task: the same task can be listed under two projects, or
		// appear both as a project row and as a general task. `DistinctBy` keeps
		// the first, so the period's rows go first.
		IEnumerable<(int TaskId, string Title)> tasks = _period?.Rows
			.Where(it => it.TaskId is not null)
			.Select(it => (it.TaskId!.Value, $"{it.OrderIdentifier} {it.TaskTitle}".Trim()))
			?? [];
		// General tasks go after the rows, so a task that appears in both places keeps the row's
		// order-and-task title.
		tasks = tasks.Concat(
			_period?.GeneralTasks.Select(it => (it.TaskId, it.Title)) ?? []);

		// `day` holds the title that is shown, not a date.
		foreach (var (taskId, day) in tasks.DistinctBy(it => it.TaskId))
		{
			// Only worklogs on locally stored tasks are drawn. A task with no stored copy
			// contributes nothing.
			foreach (var log in Tasks.Get(taskId)?.Worklogs ?? [])
			{
				// The worklog's date is compared in local time. Entries without start and end
				// minutes have no place on the grid, so they are skipped.
				if (DateOnly.FromDateTime(log.Date.LocalDateTime) != date ||
				    log.StartMinutes is not { } from || log.EndMinutes is not { } to)
				{
					continue;
				}
				yield return (from, to, day);
			}
		}
	}

	protected override async Task OnInitializedAsync()
	{
		// The default period is today to today, which matches the "today" shortcut that _shortcut
		// starts on.
		_from = _to = DateOnly.FromDateTime(Time.GetLocalNow().Date);

		// A failure here is logged and the default captions stay in use. The period still loads
		// below.
		try
		{
			(var order, var orders) = await Orders.CaptionsAsync();
			_orderCaption = order.ToLower(CultureInfo.CurrentCulture);
			_ordersCaption = orders.ToLower(CultureInfo.CurrentCulture);
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			Errors.Log(e);
		}

		await LoadAsync();
	}

	/// <summary>Fetches the selected period.</summary>
	private async Task LoadAsync()
	{
		// The busy flag disables the refresh and action buttons, and the old error is cleared so
		// that a successful reload shows none.
		_busy = true;
		_error = null;
		try
		{
			// On failure this line is never reached, so the previous period and selections stay as
			// they were.
			_period = await Days.PeriodAsync(_from, _to);
			// The same row may be listed again after a reload: it is selected if
			// it was, by the same identity every update uses.
			_selected = _period.Rows.FirstOrDefault(it =>
				it.SalesOrderId == _selected?.SalesOrderId && it.TaskId == _selected?.TaskId);
			// General tasks are matched by task id alone.
			_selectedGeneral = _period.GeneralTasks.FirstOrDefault(it =>
				it.TaskId == _selectedGeneral?.TaskId);
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// The error is shown above the content. Loading text appears only while no period has
			// loaded yet.
			_error = Errors.Report(e);
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// Fills the period from a shortcut.
	/// </summary>
	private Task ShortcutAsync(string kind)
	{
		// The week begins on Monday, whatever the browser's language says.
		var today = DateOnly.FromDateTime(Time.GetLocalNow().Date);
		// Counts back to Monday. On a Wednesday (3) that is (3 + 6) % 7 = 2 days back, and on a
		// Sunday (0) it is 6 days back, to the Monday before it.
		var monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));

		(_from, _to) = kind switch
		{
			"yesterday" => today.AddDays(-1) is var day ? (day, day) : default,
			"thisweek" => (monday, monday.AddDays(6)),
			"lastweek" => (monday.AddDays(-7), monday.AddDays(-1)),
			// From the day after the latest request or approval, up to today.
			"approval" when (_period?.RequestedUpTo ?? _period?.ApprovedUpTo) is { } done =>
				SinceApproval(done, today),
			_ => (today, today),
		};
		// Marks the active tab. Unknown kinds, "today", and "approval" with neither a request date
		// nor an approval date all produce today to today.
		_shortcut = kind;
		// Each shortcut reloads at once, and the returned task lets the event handler re-render
		// once the load has finished.
		return LoadAsync();
	}

	private static (DateOnly From, DateOnly To) SinceApproval(DateTimeOffset upTo, DateOnly today)
	{
		// A request date is preferred over an approval date. If the latest one is day 10 and today
		// is day 14, the range is days 11 to 14.
		var day = DateOnly.FromDateTime(upTo.LocalDateTime).AddDays(1);
		// If the latest date is today or later, the range is a single day after it, because an end
		// before the start would be invalid.
		return (day, day > today ? day : today);
	}

	/// <summary>
	/// Reads a date field, keeping the range ordered.
	/// </summary>
	private Task DatesAsync(ChangeEventArgs e, bool isFrom)
	{
		// A browser date input sends yyyy-MM-dd. Empty or unparseable input keeps the field's
		// current value.
		var value = ParseDate(e.Value, isFrom ? _from : _to);
		if (isFrom)
		{
			_from = value;
		}
		else
		{
			_to = value;
		}

		// If the start is typed after the end, the two are swapped rather than rejected. A start
		// of day 20 with an end of day 15 becomes 15 to 20.
		if (_to < _from)
		{
			(_from, _to) = (_to, _from);
		}
		// A typed date no longer matches any shortcut, so no tab is highlighted.
		_shortcut = null;
		return LoadAsync();
	}

	private void SelectRow(MyDayRow row)
	{
		// A click only selects a row. Logging on it takes the Log time button or a double-click.
		_selected = row;
		// Clears any earlier success line so that it is not read as being about the new row.
		_message = null;
	}

	/// <summary>
	/// The Log time button's single action: opens the form on whatever is
	/// selected. With nothing selected, that is the timeline dialogue for
	/// drawing the working time, after which the task is chosen.
	/// </summary>
	private Task LogSelectedAsync()
	{
		// A selected row goes straight to logging. Only with no row selected does the timeline
		// dialog open.
		if (_selected is { } selected)
		{
			return LogRowAsync(selected);
		}

		// Today when the period shows it, otherwise whatever the period ends on.
		var today = DateOnly.FromDateTime(Time.GetLocalNow().Date);
		// The dialog opens on today if the period contains today. Otherwise it opens on the
		// period's last day.
		_timeline = new TimelineForm
		{
			Date = today >= _from && today <= _to ? today : _to,
		};
		// New dialog elements need their own wiring, so the next OnAfterRenderAsync attaches the
		// browser helper again.
		_timelineAttached = false;
		return Task.CompletedTask;
	}

	/// <summary>
	/// Logs time on a task row, or, on a row with no task, opens its order to
	/// pick or add a task on.
	/// </summary>
	private async Task LogRowAsync(MyDayRow row)
	{
		// Double-clicking also selects the row, so the selection follows the row being logged on.
		_selected = row;
		// Rows with a task open the log form directly, titled with the order and the task.
		if (row.TaskId is { } taskId)
		{
			await LogTaskAsync(taskId, $"{row.OrderIdentifier} {row.TaskTitle}".Trim());
		}
		else if (row.SalesOrderId is { } orderId)
		{
			// A row with an order but no task goes to its order's task choice, skipping the search
			// step. StartAddForOrderAsync makes this form the open dialog.
			await StartAddForOrderAsync(
				new AddForm { Orders = [], Tasks = [], Types = [] },
				orderId, row.OrderIdentifier ?? "");
		}
	}

	/// <summary>
	/// Opens the log form for a task, from a selected row or one drawn on the
	/// timeline. The title says which order and task the time is for.
	/// </summary>
	private async Task LogTaskAsync(int taskId, string title)
	{
		// Any open add-order dialog closes, because this is where each add path ends once a task
		// is known.
		_add = null;
		_logError = null;

		// The local copy if it is there; when online, fetched afresh.
		var task = Tasks.Get(taskId);
		// When online, the fetched copy replaces the local one. A fetch that returns null keeps
		// the local copy.
		if (Access.IsOnline)
		{
			// Preferred over the stored copy when there is one.
			try
			{
				task = await Tasks.FetchAsync(taskId) ?? task;
			}
			catch (Exception e) when (e is not OutOfMemoryException)
			{
				// A fetch failure is reported, but logging carries on with the local copy if there
				// is one.
				_error = Errors.Report(e);
			}
		}

		// With no copy at all, nothing can be logged until the task has been fetched while online.
		if (task is null)
		{
			_error = T["Opgaven er ikke hentet til kassen endnu — kræver forbindelse første gang."];
			return;
		}

		// The default date is today, or the period's end when the period ends before today. It is
		// then raised to the period's start if it falls before it.
		var now = Time.GetLocalNow().DateTime;
		var date = _to < DateOnly.FromDateTime(now) ? _to : DateOnly.FromDateTime(now);
		// Quarter-hour (matching the timeline), and at least a quarter-hour long.
		var to = new TimeOnly(now.Hour, now.Minute / 15 * 15);
		// Just after midnight, an hour back would wrap to the day before. At 00:40 the range is
		// 00:00 to 00:30. At 00:10 both times are 00:00, so To becomes 00:15 below.
		var from = to.Hour == 0 ? TimeOnly.MinValue : to.AddHours(-1);
		// The product starts as the default of whatever list is loaded. LoadHourProductsAsync
		// fills it in later if no list was loaded yet.
		_log = new LogForm(task, title)
		{
			// The current day, and never before the period's start.
			Date = date < _from ? _from : date,

			From = from,

			To = to > from ? to : from.AddMinutes(15),
			HourProductId = _hourProducts?.DefaultProductId,
		};

		// Drawn rather than chosen from a row: the drawn date and times replace
		// the defaults.
		if (_drawn is (var drawnDate, var drawnFrom, var drawnTo))
		{
			// Drawn times replace the defaults, and so does the drawn date, even when it lies
			// outside the period.
			_log.Date = drawnDate;
			_log.From = drawnFrom;
			_log.To = drawnTo;
			// Used once, so the next form opened from a row gets the default times again.
			_drawn = null;
		}
		// Not awaited: the form renders at once with the known products, and the fetched list
		// replaces them when it arrives.
		_ = LoadHourProductsAsync();
	}

	/// <summary>
	/// The known hour products at once, then the fetched ones when logged in; an
	/// open form without a product gets the default.
	/// </summary>
	private async Task LoadHourProductsAsync()
	{
		// The known list is loaded only on the first call. Later calls keep whatever list is
		// already there.
		_hourProducts ??= Days.KnownHourProducts();
		// Without a login the known list stays in use, and nothing is fetched.
		if (Access.IsLoggedIn is false)
		{
			return;
		}

		try
		{
			_hourProducts = await Days.HourProductsAsync();
			// Only an open form with no product chosen takes the new default. A product the user
			// picked, or one set from the known list, is kept.
			if (_log is { HourProductId: null } log)
			{
				log.HourProductId = _hourProducts.DefaultProductId;
			}
			// This runs apart from the event that opened the form, so nothing else would re-render
			// with the fetched list.
			StateHasChanged();
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// Only logged: the form keeps working with the known products.
			Errors.Log(e);
		}
	}

	/// <summary>
	/// The timeline's dimensions.
	/// </summary>
	private const int TimelineStartHour = 6;
	/// <summary>
	/// 60 slots of 15 minutes cover 15 hours, from 06:00 to 21:00. The labels loop draws
	/// TimelineSlots / 4 = 15 hour labels.
	/// </summary>
	private const int TimelineSlots = 60;      // 15 minutes: the day, 6 → 21
	/// <summary>
	/// Also used as the icon size in the page's buttons. LoggedStyle and the scroll offset both
	/// convert minutes to pixels with it.
	/// </summary>
	private const int TimelineRowHeight = 18;  // pixels per slot

	/// <summary>
	/// Array order is the order of the tabs. The labels are keys that pass through T when rendered.
	/// </summary>
	private static readonly (string Kind, string Label)[] Shortcuts =
	[
		("today", Texts.K("I dag")),
		("yesterday", Texts.K("I går")),
		("thisweek", Texts.K("Denne uge")),
		("lastweek", Texts.K("Sidste uge")),
		("approval", Texts.K("Siden sidste godkendelse")),
	];

	/// <summary>The shortcut the period was chosen by; null after a date is typed.</summary>
	private string? _shortcut = "today";

	/// <summary>
	/// The log form's state for a new worklog.
	/// </summary>
	private sealed class LogForm(TaskView task, string title)
	{
		/// <summary>
		/// The task the worklog is registered on. It is fixed when the form opens.
		/// </summary>
		public TaskView Task { get; } = task;

		/// <summary>
		/// One line saying which order and task the time is for.
		/// </summary>
		public string Title { get; } = title;

		/// <summary>
		/// The only day for a single-day log, and the first day for a repeated one. The same From
		/// and To times apply to every day logged.
		/// </summary>
		public DateOnly Date { get; set; }

		public TimeOnly From { get; set; }

		public TimeOnly To { get; set; }

		public string? Description { get; set; }

		/// <summary>
		/// When set, the worklog repeats from <see cref="Date"/> to here, on every
		/// day, or every workday with <see cref="OnlyWorkDays"/>. Null logs one day.
		/// </summary>
		public DateOnly? ToDate { get; set; }

		/// <summary>
		/// Whether a repeated period skips Saturdays and Sundays.
		/// </summary>
		public bool OnlyWorkDays { get; set; } = true;

		/// <summary>
		/// The working-time product the worklog is priced at.
		/// </summary>
		public int? HourProductId { get; set; }
	}

	/// <summary>The timeline dialog's state: the date and the drawn times.</summary>
	private sealed class TimelineForm
	{
		/// <summary>
		/// Starts on the date chosen when the dialog opened. The dialog's date input can change it,
		/// and that also changes which worklogs are drawn.
		/// </summary>
		public DateOnly Date { get; set; }

		/// <summary>
		/// Both stay null until the first drag is reported. Later drags overwrite them.
		/// </summary>
		public TimeOnly? From { get; set; }

		public TimeOnly? To { get; set; }
	}

	/// <summary>
	/// Non-null exactly while the log form is shown. Saving or a successful fill clears it.
	/// </summary>
	private LogForm? _log;

	/// <summary>The hour products offered for logging; the known ones until the
	/// fetched list arrives.</summary>
	private MyDayHourProducts? _hourProducts;

	/// <summary>
	/// Lists the days a save writes to. With Date on a Friday, ToDate on the next Wednesday and
	/// workdays only, the result is Friday, Monday, Tuesday and Wednesday.
	/// </summary>
	private static List<DateOnly> LogDays(LogForm form)
	{
		if (form.ToDate is not { } to)
		{
			// Without ToDate, only the form's own date is logged, whatever weekday it falls on.
			return [form.Date];
		}

		List<DateOnly> result = [];
		// Stops after 62 dates. A ToDate before Date gives an empty list, which the save reports
		// as having no days.
		for (var date = form.Date; date <= to && result.Count < 62; date = date.AddDays(1))
		{
			if (form.OnlyWorkDays is false ||
			    date.DayOfWeek is not DayOfWeek.Saturday and not DayOfWeek.Sunday)
			{
				result.Add(date);
			}
		}
		return result;
	}

	/// <summary>
	/// Writes the worklog locally — visible at once, uploaded on the next
	/// opportunity — and starts the upload straight away when online.
	/// </summary>
	private async Task SaveLogAsync(LogForm form)
	{
		// The minutes for one day. 08:00 to 09:30 gives 90, and each day in the period is
		// registered with this amount.
		var minutes = (int)(form.To - form.From).TotalMinutes;
		// An equal or reversed time range is rejected before anything is written.
		if (form.To <= form.From)
		{
			_logError = T["Til-tidspunktet skal være efter fra-tidspunktet"];
			return;
		}

		// Days up to the approved date are locked.
		if (Tasks.LockedUpTo() is { } locked && form.Date.ToDateTime(TimeOnly.MinValue) <= locked.Date)
		{
			_logError = T.Format("Dage op til {0:dd-MM-yyyy} er godkendt. Tid kan kun logges på senere dage.", locked);
			return;
		}

		// Computed up front: a period of weekend days only, with workdays only,
		// has no day to log on, and the message must say so rather than claiming
		// a save.
		var dates = LogDays(form);
		// This also covers a ToDate before Date, since LogDays then returns nothing.
		if (dates.Count == 0)
		{
			_logError = T["Der er ingen dage i perioden at registrere tid på."];
			return;
		}

		// Read once, so the message matches the connection state at the time the worklogs were
		// written.
		var online = Access.IsOnline;
		// Falls back to the list's default when no product was chosen on the form.
		var product = form.HourProductId ?? _hourProducts?.DefaultProductId;
		foreach (var date in dates)
		{
			// One worklog per day, dated at local midnight, with start and end given as minutes
			// since midnight. 08:00 to 09:30 gives 480 and 570.
			Tasks.RegisterTime(
				form.Task, Start(date),
				form.From.ToTimeSpan().TotalMinutes is var start ? (int)start : null,
				form.To.ToTimeSpan().TotalMinutes is var to ? (int)to : null,
				minutes, form.Description, product);
		}
		// The form closes before the upload, so a failing upload does not keep it open. The
		// worklogs are already stored.
		_log = null;
		// Shows the total over all days. 90 minutes on 4 days shows as "6:00".
		var logged = Hours(minutes * dates.Count);
		_message = online
			? T.Format("{0} registreret", logged)
			: T.Format("{0} registreret — sendes når der er forbindelse", logged);

		await RunJournalAsync();
		// The period is reloaded after the upload attempt, so that its figures are fetched again
		// after the save.
		await LoadAsync();
	}

	/// <summary>
	/// Has the period's missing time logged on the form's task.
	/// </summary>
	private async Task FillMissingAsync(LogForm form)
	{
		// _busy disables the Save and Fill buttons while the request runs.
		_busy = true;
		_logError = null;
		try
		{
			// The filling is done by Days for the whole displayed period, not just the form's
			// date. It returns the number of minutes it logged.
			var missing = await Days.FillMissingAsync(
				form.Task.Id, _from, _to, form.Description);
			// On success the form closes whether or not anything was missing. The message says
			// which case it was.
			_log = null;
			_message = missing > 0
				? T.Format("{0} registreret", Hours(missing))
				: T["Der er ingen dage i perioden at registrere tid på."];
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// On failure the form stays open with the error shown inside it.
			_logError = Errors.Report(e);
		}
		finally
		{
			_busy = false;
		}

		// A closed form means the fill succeeded, so only then does the period reload.
		if (_log is null)
		{
			await LoadAsync();
		}
	}

	/// <summary>
	/// Uploads what is pending, when online. The worklog stays saved locally if
	/// this fails.
	/// </summary>
	private async Task RunJournalAsync()
	{
		// When offline the worklogs stay stored locally, and this returns without trying.
		if (Access.IsOnline is false)
		{
			return;
		}

		try
		{
			await Runner.RunAsync();
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// The error is shown on the page, since the log form has already closed.
			_error = Errors.Report(e);
		}
	}

	/// <summary>Opens the add-order form, on its order step.</summary>
	private void StartAddOrder()
	{
		_addError = null;
		// Starts empty on the order step, which is the enum's default value.
		_add = new AddForm { Orders = [], Tasks = [], Types = [] };
	}

	/// <summary>
	/// Searches the open sales orders, showing the first twenty.
	/// </summary>
	private async Task SearchOrdersAsync(AddForm form)
	{
		_addError = null;
		try
		{
			// Searches by the typed text, limited to the open states. An empty search is passed on
			// as it is.
			var found = await Orders.ListAsync(form.Search, SalesOrders.OpenStates);
			// Only the first twenty results become choices. A longer list needs the full picker.
			form.Orders = [.. found.Take(20)];
			if (form.Orders.Count == 0)
			{
				// Shown inside the dialog. The empty result list replaces any earlier one.
				_addError = T["Ingen åbne salgsordrer fundet."];
			}
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// Earlier results stay listed, since form.Orders is only replaced on success.
			_addError = Errors.Report(e);
		}
	}

	/// <summary>
	/// Goes on with the order picked from the search.
	/// </summary>
	private Task PickOrderAsync(AddForm form, SalesOrderListItem order) =>
		StartAddForOrderAsync(form, order.Id, order.Identifier);

	/// <summary>A pick from the full list, which closes it.</summary>
	private Task PickFromListAsync(AddForm form, SalesOrderListItem order)
	{
		// The picker closes first, so the dialog underneath shows the next step.
		_picker = false;
		return PickOrderAsync(form, order);
	}

	/// <summary>
	/// Works out what the chosen order needs: an existing task to log on, or a new
	/// one — the order's main task when there is exactly one, otherwise a task type.
	/// </summary>
	private async Task StartAddForOrderAsync(AddForm form, int orderId, string identifier)
	{
		// Set before the awaits, so a dialog opened from a task-less row appears at once and can
		// show errors.
		_addError = null;
		_add = form;
		// Kept on the form for NewLoggingTaskAsync, which creates the task on this order.
		form.OrderId = orderId;
		form.Identifier = identifier;
		try
		{
			// An order whose only task is its main task is logged on directly.
			form.Tasks = await Days.OrderTasksAsync(orderId);
			// Exactly one task that is the main task means the time is logged on it directly.
			// LogTaskAsync then closes this dialog.
			if (form.Tasks is { Count: 1 } one && one[0] is { IsMain: true })
			{
				await LogTaskAsync(one[0].TaskId, $"{identifier} {one[0].Title}".Trim());
				return;
			}

			// Fetched even when tasks exist, so the task step's "new task" link can go to the type
			// step.
			form.Types = await Calendar.TaskTypesAsync();
			// With no tasks, the type step is the only way on.
			form.Step = form.Tasks.Count > 0 ? AddStep.Task : AddStep.TaskType;
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// The dialog stays on its current step with the error below it.
			_addError = Errors.Report(e);
		}
	}

	/// <summary>
	/// Creates a task for the work and logs time on the new one — the new task's id
	/// comes back from Sapera.
	/// </summary>
	private async Task NewLoggingTaskAsync(AddForm form, CalendarTaskType type)
	{
		_addError = null;
		try
		{
			// Creates a task on the chosen order with the chosen type, and returns the new task's
			// id.
			var taskId = await Days.LoggingTaskAsync(form.OrderId, type.Id);
			// The title is the order identifier alone. LogTaskAsync fetches the new task, which is
			// there only when online.
			await LogTaskAsync(taskId, form.Identifier);
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_addError = Errors.Report(e);
		}
	}

	/// <summary>
	/// Whether approval can be requested: online, and the request has not already
	/// gone up to (or past) the period's end.
	/// </summary>
	private bool CanRequestApproval(MyDayPeriod period)
	{
		// Disabled offline, on a period served offline, or when a request or an approval already
		// reaches _to. With approval up to day 20 and a period ending on day 20, no request is
		// possible.
		if (Access.IsOnline is false || period.IsOffline ||
			period.RequestedUpTo is { } requested && DateOnly.FromDateTime(requested.LocalDateTime) >= _to ||
			// Nor when approval already reaches the period's end.
			period.ApprovedUpTo is { } granted && DateOnly.FromDateTime(granted.LocalDateTime) >= _to)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Requests approval of the time logged up to the period's end.
	/// </summary>
	private async Task RequestApprovalAsync()
	{
		_busy = true;
		_error = null;
		try
		{
			// A non-null reply is shown as the message. Otherwise a fixed message names the end
			// date.
			var name = await Days.RequestApprovalAsync(_to);
			_message = name ?? T.Format("Der er anmodet om godkendelse op til {0:dd-MM-yyyy}.", _to);
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_error = Errors.Report(e);
		}
		finally
		{
			_busy = false;
		}

		// Reloads even after a failure, so the buttons reflect the latest request and approval
		// dates.
		await LoadAsync();
	}

	/// <summary>
	/// The summary box's tone for the missing figure: over when more than the norm
	/// is logged, ok when nothing is missing, near when less than a tenth of the
	/// norm is missing.
	/// </summary>
	private static string MissingTone(MyDayPeriod period)
	{
		// With a norm of 450 minutes: 30 missing is under 45 and gives "near", 60 gives "missing",
		// and −15 gives "over". With a norm of 0, any missing amount gives "missing".
		return period.MissingMinutes switch
		{
			< 0 => "over",
			0 => "ok",
			_ when period.MissingMinutes < period.NormMinutes / 10d => "near",
			_ => "missing",
		};
	}

	/// <summary>The status chip's tone: working is info, completed is ok, the
	/// rest neutral.</summary>
	private static string Tone(TaskStateKind kind) => kind switch
	{
		TaskStateKind.InProgress => "info",
		TaskStateKind.Done => "ok",
		_ => "neutral",
	};

	/// <summary>"7:30" — hours and minutes, minutes to two digits.</summary>
	private static string Hours(int minutes) =>
		$"{minutes / 60}:{minutes % 60:00}";

	/// <summary>"orden" → "Orden", for starting a sentence.</summary>
	private static string Capitalize(string text) => text is [] ? text :
		char.ToUpper(text[0], CultureInfo.CurrentCulture) + text[1..];

	private static DateTimeOffset Start(DateOnly date)
	{
		var start = date.ToDateTime(TimeOnly.MinValue);
		// Local midnight with the offset in force at that moment, so a date on either side of a
		// clock change gets its own offset.
		return new DateTimeOffset(start, TimeZoneInfo.Local.GetUtcOffset(start));
	}

	/// <summary>
	/// The browser's date inputs send yyyy-MM-dd. Anything else returns the fallback.
	/// </summary>
	private static DateOnly ParseDate(object? value, DateOnly fallback) =>
		DateOnly.TryParseExact(value as string, "yyyy-MM-dd",
			CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
			? date
			: fallback;

	/// <summary>
	/// Accepts times with or without seconds. Empty or other input keeps the fallback.
	/// </summary>
	private static TimeOnly ParseTime(object? value, TimeOnly fallback) =>
		TimeOnly.TryParseExact(value as string, ["HH:mm", "HH:mm:ss"],
			CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)
			? time
			: fallback;

	/// <summary>"HH:mm" — the form time fields' own format.</summary>
	private static string Clock(TimeOnly time) =>
		time.ToString("HH':'mm", CultureInfo.InvariantCulture);

	/// <summary>
	/// A row's title (order and task), given to the log form when drawn time is
	/// logged on the row.
	/// </summary>
	private static string RowTitle(MyDayRow row) =>
		$"{row.OrderIdentifier} {row.TaskTitle}".Trim();

	/// <summary>
	/// One worklog's place on the grid: absolutely positioned in the labels'
	/// coordinates — fifteen minutes to a row's height — and a third of a row
	/// tall at the least, so even a short entry shows.
	/// </summary>
	private static string LoggedStyle(int from, int to)
	{
		// Minutes from midnight to 06:00, the top of the grid.
		const int GridTop = TimelineStartHour * 60;
		// An entry starting before 06:00 is cut off at the top of the grid.
		var at = Math.Max(from, GridTop);
		// From 07:30 (450 minutes) to 08:15 (495 minutes), top is (450 − 360) × 18 / 15 = 108
		// pixels and height is 54 pixels.
		var top = (at - GridTop) * TimelineRowHeight / 15d;
		// Short entries are kept to at least 6 pixels tall. A 3-minute entry would otherwise be
		// 3.6 pixels.
		var height = Math.Max(TimelineRowHeight / 3d, (to - at) * TimelineRowHeight / 15d);
		// Invariant culture keeps a dot as the decimal separator in the CSS values.
		return string.Create(CultureInfo.InvariantCulture, $"top: {top}px; height: {height}px");
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Sequence numbers are literals fixed to each call site, so the renderer matches the same
		// elements across renders. Loops reuse the same numbers on each pass.
		builder.OpenElement(0, "section");
		builder.AddAttribute(1, "class", "pos-page myday-page");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-page-head myday-head");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, T["Min dag"]);
		builder.CloseElement();

		builder.OpenElement(7, "div");
		builder.AddAttribute(8, "class", "cal-tabs");
		// Tab order and labels come from Shortcuts.
		foreach (var (kind, label) in Shortcuts)
		{
			// The approval shortcut needs a request or an approval to go from.
			if (kind == "approval" && _period?.RequestedUpTo is null && _period?.ApprovedUpTo is null)
			{
				continue;
			}

			builder.OpenElement(9, "button");
			// The highlighted tab is the one that last set the period. A typed date highlights
			// none.
			builder.AddAttribute(10, "class", _shortcut == kind ? "cal-tab-on" : "");
			builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShortcutAsync(kind)));
			builder.AddContent(12, T[label]);
			builder.CloseElement();
		}
		builder.CloseElement();

		builder.OpenElement(14, "div");
		builder.AddAttribute(15, "class", "cal-nav");
		builder.OpenElement(16, "input");
		builder.AddAttribute(17, "class", "pos-field cal-select");
		builder.AddAttribute(18, "type", "date");
		builder.AddAttribute(19, "value", _from.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
		builder.AddAttribute(20, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => DatesAsync(e, true)));
		builder.CloseElement();
		builder.AddMarkupContent(22, "<span>–</span>");
		builder.OpenElement(23, "input");
		builder.AddAttribute(24, "class", "pos-field cal-select");
		builder.AddAttribute(25, "type", "date");
		builder.AddAttribute(26, "value", _to.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
		builder.AddAttribute(27, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => DatesAsync(e, false)));
		builder.CloseElement();
		builder.OpenElement(29, "button");
		builder.AddAttribute(30, "class", "pos-secondary pos-icon-button");
		builder.AddAttribute(31, "title", T["Opdatér"]);
		builder.AddAttribute(32, "data-hotkey", "F5");
		// Refresh is disabled while any load, fill or approval request is running.
		builder.AddAttribute(33, "disabled", _busy);
		builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
		builder.OpenComponent<Icon>(35);
		builder.AddComponentParameter(36, "Name", "refresh");
		builder.AddComponentParameter(37, "Size", 20);
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		// A period served offline gets a hint. A fetch time of MinValue means no period was ever
		// stored.
		if (_period is { IsOffline: true } offline)
		{
			builder.OpenElement(38, "p");
			builder.AddAttribute(39, "class", "pos-hint");
			builder.AddContent(40, offline.FetchedAt == DateTimeOffset.MinValue
				? T["Offline — perioden er ikke hentet endnu."]
				: T.Format("Offline — viser perioden som den var {0:dd-MM HH:mm}. Tid registreres og sendes, når der er forbindelse.", offline.FetchedAt));
			builder.CloseElement();
		}

		if (_error is not null)
		{
			builder.OpenElement(41, "p");
			builder.AddAttribute(42, "class", "pos-error");
			builder.AddContent(43, _error);
			builder.CloseElement();
		}

		if (_message is not null)
		{
			builder.OpenElement(44, "p");
			builder.AddAttribute(45, "class", "pos-hint");
			builder.AddContent(46, _message);
			builder.CloseElement();
		}

		// The loading text shows only before the first period arrives. On later reloads the old
		// period stays visible.
		if (_period is { } period)
		{
			BuildPeriod(builder, period);
		}
		else if (_busy)
		{
			builder.OpenElement(268, "p");
			builder.AddAttribute(269, "class", "pos-muted");
			builder.AddContent(270, T["Henter Min dag …"]);
			builder.CloseElement();
		}

		// The dialogs render after the page content, each whenever its field is non-null.
		if (_timeline is { } timeline)
		{
			BuildTimeline(builder, timeline);
		}

		if (_log is { } log)
		{
			BuildLogForm(builder, log);
		}

		if (_add is { } add)
		{
			BuildAddForm(builder, add);
		}

		builder.CloseElement();
	}

	/// <summary>The figures, the two tables and the approval button.</summary>
	private void BuildPeriod(RenderTreeBuilder builder, MyDayPeriod period)
	{
		// Holds the figures: norm, logged time, missing or overtime, and the approval and request
		// dates when present.
		builder.OpenElement(47, "div");
		builder.AddAttribute(48, "class", "myday-summary");

		builder.OpenElement(49, "div");
		builder.AddAttribute(50, "class", "myday-figure");
		builder.OpenElement(51, "span");
		builder.AddContent(52, T["Tid der skal logges"]);
		builder.CloseElement();
		builder.OpenElement(53, "strong");
		builder.AddContent(54, Hours(period.NormMinutes));
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(56, "div");
		builder.AddAttribute(57, "class", "myday-figure");
		builder.OpenElement(58, "span");
		builder.AddContent(59, T["Tid logget for periode"]);
		builder.CloseElement();
		builder.OpenElement(60, "strong");
		builder.AddContent(61, Hours(period.LoggedMinutes));
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(63, "div");
		// The figure's colour class comes from MissingTone.
		builder.AddAttribute(64, "class", "myday-figure myday-" + MissingTone(period));
		builder.OpenElement(65, "span");
		// A negative missing figure is overtime. It is shown under the overtime label and as a
		// positive value.
		builder.AddContent(66, period.MissingMinutes < 0 ? T["Overtid"] : T["Manglende tid"]);
		builder.CloseElement();
		builder.OpenElement(68, "strong");
		builder.AddContent(69, Hours(Math.Abs(period.MissingMinutes)));
		builder.CloseElement();
		builder.CloseElement();

		if (period.ApprovedUpTo is { } approved)
		{
			builder.OpenElement(70, "div");
			builder.AddAttribute(71, "class", "myday-figure");
			builder.OpenElement(72, "span");
			builder.AddContent(73, T["Godkendt til og med"]);
			builder.CloseElement();
			builder.OpenElement(74, "strong");
			builder.AddContent(75, approved.ToString("dd-MM-yyyy", CultureInfo.CurrentCulture));
			builder.CloseElement();
			builder.CloseElement();
		}

		if (period.RequestedUpTo is { } requested)
		{
			builder.OpenElement(76, "div");
			builder.AddAttribute(77, "class", "myday-figure");
			builder.OpenElement(78, "span");
			builder.AddContent(79, T["Anmodet om godkendelse til og med"]);
			builder.CloseElement();
			builder.OpenElement(80, "strong");
			builder.AddContent(81, requested.ToString("dd-MM-yyyy", CultureInfo.CurrentCulture));
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();

		// The period's orders.
		builder.OpenElement(82, "div");
		builder.AddAttribute(83, "class", "myday-section");
		builder.OpenElement(84, "div");
		builder.AddAttribute(85, "class", "myday-section-head");
		builder.OpenElement(86, "h3");
		builder.AddContent(87, T.Format("Aktive {0} i perioden", _ordersCaption));
		builder.CloseElement();

		builder.OpenElement(89, "button");
		builder.AddAttribute(90, "class", "pos-secondary myday-log-button");
		builder.AddAttribute(91, "disabled", _busy);
		// The hint that drawing comes first is shown only when the button will open the timeline.
		builder.AddAttribute(92, "title", SelectedTaskId is null
			? T["Træk tiden på dagens tidslinje og vælg derefter, hvad der logges på"]
			: null);
		builder.AddAttribute(93, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LogSelectedAsync));
		builder.OpenComponent<Icon>(94);
		builder.AddComponentParameter(95, "Name", "clock");
		builder.AddComponentParameter(96, "Size", TimelineRowHeight);
		builder.CloseComponent();
		builder.AddContent(97, T["Log tid"]);
		builder.CloseElement();

		builder.OpenElement(99, "button");
		builder.AddAttribute(100, "data-opens");
		builder.AddAttribute(101, "class", "pos-secondary");
		// Disabled without an order on the selection. The handler below depends on this and
		// dereferences without checks.
		builder.AddAttribute(102, "disabled", _selected?.SalesOrderId is null);
		builder.AddAttribute(103, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
			() => OnOpenOrder.InvokeAsync(_selected!.SalesOrderId!.Value)));
		builder.OpenComponent<Icon>(104);
		builder.AddComponentParameter(105, "Name", "file");
		builder.AddComponentParameter(106, "Size", TimelineRowHeight);
		builder.CloseComponent();
		builder.AddContent(107, T["Åbn"]);
		builder.CloseElement();

		builder.OpenElement(109, "button");
		builder.AddAttribute(110, "class", "pos-primary");
		// Adding an order needs a connection, because the search and the tasks are fetched live.
		builder.AddAttribute(111, "disabled", !Access.IsOnline || _busy);
		builder.AddAttribute(112, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartAddOrder));
		builder.AddAttribute(113, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
		builder.OpenComponent<Icon>(114);
		builder.AddComponentParameter(115, "Name", "plus");
		builder.AddComponentParameter(116, "Size", TimelineRowHeight);
		builder.CloseComponent();
		builder.AddContent(117, T.Format("Tilføj {0}", _orderCaption));
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(119, "div");
		builder.AddAttribute(120, "class", "myday-table-wrap");
		builder.OpenElement(121, "table");
		builder.AddAttribute(122, "class", "grid-table myday-table");
		builder.OpenElement(123, "thead");
		builder.OpenElement(124, "tr");
		builder.OpenElement(125, "th");
		builder.AddContent(126, Capitalize(_orderCaption));
		builder.CloseElement();
		builder.OpenElement(127, "th");
		builder.AddContent(128, T["Type"]);
		builder.CloseElement();
		builder.OpenElement(129, "th");
		builder.AddContent(130, T["Emne"]);
		builder.CloseElement();
		builder.OpenElement(131, "th");
		builder.AddContent(132, T["Kunde"]);
		builder.CloseElement();
		builder.OpenElement(133, "th");
		builder.AddContent(134, T["Opgave"]);
		builder.CloseElement();
		builder.OpenElement(135, "th");
		builder.AddContent(136, T["Status"]);
		builder.CloseElement();
		builder.OpenElement(138, "th");
		builder.AddContent(139, T["Fra"]);
		builder.CloseElement();
		builder.OpenElement(140, "th");
		builder.AddContent(141, T["Til"]);
		builder.CloseElement();
		builder.OpenElement(142, "th");
		builder.AddAttribute(143, "class", "grid-num");
		builder.AddContent(144, T["Logget tid"]);
		builder.CloseElement();
		builder.OpenElement(145, "th");
		builder.AddAttribute(146, "class", "grid-num");
		builder.AddContent(147, T["Ikke overført tid"]);
		builder.CloseElement();
		builder.OpenElement(148, "th");
		builder.AddAttribute(149, "class", "grid-num");
		builder.AddContent(150, T["Overført tid"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(152, "tbody");
		foreach (var row in period.Rows)
		{
			builder.OpenElement(153, "tr");
			// Highlighted when the row equals the selection, which LoadAsync re-picks from the
			// current rows.
			builder.AddAttribute(154, "class", row == _selected ? "grid-row-on" : "");
			builder.AddAttribute(155, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectRow(row)));
			// A double-click selects the row and logs on it, just as the Log time button would.
			builder.AddAttribute(156, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LogRowAsync(row)));
			builder.OpenElement(157, "td");
			builder.AddContent(158, row.OrderIdentifier);
			builder.CloseElement();
			builder.OpenElement(160, "td");
			builder.AddContent(161, row.OrderType);
			builder.CloseElement();
			builder.OpenElement(163, "td");
			builder.AddContent(164, row.Subject);
			builder.CloseElement();
			builder.OpenElement(166, "td");
			builder.AddContent(167, row.Customer);
			builder.CloseElement();
			builder.OpenElement(169, "td");
			builder.AddContent(170, row.TaskTitle);
			builder.CloseElement();
			builder.OpenElement(172, "td");
			// Rows without a state name get an empty cell rather than a chip.
			if (row.StateName is not null)
			{
				builder.OpenComponent<StatusChip>(173);
				builder.AddComponentParameter(174, "Text", row.StateName);
				builder.AddComponentParameter(175, "Tone", Tone(row.StateKind));
				builder.CloseComponent();
			}
			builder.CloseElement();
			builder.OpenElement(177, "td");
			builder.AddAttribute(178, "class", "grid-nowrap");
			// Shown in local time. A missing date leaves the cell empty.
			builder.AddContent(179, row.From?.LocalDateTime.ToString("dd-MM-yyyy", CultureInfo.CurrentCulture));
			builder.CloseElement();
			builder.OpenElement(181, "td");
			builder.AddAttribute(182, "class", "grid-nowrap");
			builder.AddContent(183, row.To?.LocalDateTime.ToString("dd-MM-yyyy", CultureInfo.CurrentCulture));
			builder.CloseElement();
			builder.OpenElement(185, "td");
			// The row's three time figures get a class only when they are above zero.
			builder.AddAttribute(186, "class", "grid-num " + (row.Time.Logged > 0 ? "myday-bold" : ""));
			builder.AddContent(187, Hours(row.Time.Logged));
			builder.CloseElement();
			builder.OpenElement(189, "td");
			builder.AddAttribute(190, "class", "grid-num " + (row.Time.NotBooked > 0 ? "myday-warn" : ""));
			builder.AddContent(191, Hours(row.Time.NotBooked));
			builder.CloseElement();
			builder.OpenElement(193, "td");
			builder.AddAttribute(194, "class", "grid-num " + (row.Time.Booked > 0 ? "myday-ok" : ""));
			builder.AddContent(195, Hours(row.Time.Booked));
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();

		if (period.Rows.Count == 0)
		{
			builder.OpenElement(196, "p");
			builder.AddAttribute(197, "class", "pos-muted");
			builder.AddContent(198, T.Format("Ingen {0} i perioden. Tilføj en for at logge tid på den.", _ordersCaption));
			builder.CloseElement();
		}

		// The list was cut short when fetched. A shorter period is the only remedy the page
		// offers.
		if (period.MoreAvailable)
		{
			builder.OpenElement(199, "p");
			builder.AddAttribute(200, "class", "pos-hint");
			builder.AddContent(201, T["Der er flere — vælg en kortere periode."]);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();

		// The general tasks.
		builder.OpenElement(202, "div");
		builder.AddAttribute(203, "class", "myday-section");
		builder.OpenElement(204, "div");
		builder.AddAttribute(205, "class", "myday-section-head");
		builder.OpenElement(206, "h3");
		builder.AddContent(207, T["Generelle opgaver"]);
		builder.CloseElement();
		builder.OpenElement(209, "button");
		builder.AddAttribute(210, "class", "pos-secondary");
		// Disabled until a general task is selected. The handler below relies on that.
		builder.AddAttribute(211, "disabled", _selectedGeneral is null || _busy);
		builder.AddAttribute(212, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
			() => LogTaskAsync(_selectedGeneral!.TaskId, _selectedGeneral.Title)));
		builder.OpenComponent<Icon>(213);
		builder.AddComponentParameter(214, "Name", "clock");
		builder.AddComponentParameter(215, "Size", TimelineRowHeight);
		builder.CloseComponent();
		builder.AddContent(216, T["Log tid"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(218, "div");
		builder.AddAttribute(219, "class", "myday-table-wrap");
		builder.OpenElement(220, "table");
		builder.AddAttribute(221, "class", "grid-table myday-table");
		builder.OpenElement(222, "thead");
		builder.OpenElement(223, "tr");
		builder.OpenElement(224, "th");
		builder.AddContent(225, T["Titel"]);
		builder.CloseElement();
		builder.OpenElement(226, "th");
		builder.AddAttribute(227, "class", "grid-num");
		builder.AddContent(228, T["Logget tid"]);
		builder.CloseElement();
		builder.OpenElement(229, "th");
		builder.AddAttribute(230, "class", "grid-num");
		builder.AddContent(231, T["Ikke overført tid"]);
		builder.CloseElement();
		builder.OpenElement(232, "th");
		builder.AddAttribute(233, "class", "grid-num");
		builder.AddContent(234, T["Overført tid"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(236, "tbody");
		foreach (var task in period.GeneralTasks)
		{
			builder.OpenElement(237, "tr");
			builder.AddAttribute(238, "class", task == _selectedGeneral ? "grid-row-on" : "");
			// A single click only selects the task. A double-click logs on it.
			builder.AddAttribute(239, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _selectedGeneral = task));
			builder.AddAttribute(240, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LogTaskAsync(task.TaskId, task.Title)));
			builder.OpenElement(241, "td");
			builder.AddContent(242, task.Title);
			builder.CloseElement();
			builder.OpenElement(244, "td");
			builder.AddAttribute(245, "class", "grid-num " + (task.Time.Logged > 0 ? "myday-bold" : ""));
			builder.AddContent(246, Hours(task.Time.Logged));
			builder.CloseElement();
			builder.OpenElement(248, "td");
			builder.AddAttribute(249, "class", "grid-num " + (task.Time.NotBooked > 0 ? "myday-warn" : ""));
			builder.AddContent(250, Hours(task.Time.NotBooked));
			builder.CloseElement();
			builder.OpenElement(252, "td");
			builder.AddAttribute(253, "class", "grid-num " + (task.Time.Booked > 0 ? "myday-ok" : ""));
			builder.AddContent(254, Hours(task.Time.Booked));
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();

		if (period.GeneralTasks.Count == 0)
		{
			builder.OpenElement(255, "p");
			builder.AddAttribute(256, "class", "pos-muted");
			builder.AddContent(257, T["Ingen generelle opgaver er sat op i Sapera."]);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(258, "div");
		builder.AddAttribute(259, "class", "myday-approval");
		builder.OpenElement(260, "button");
		builder.AddAttribute(261, "class", "pos-primary");
		// CanRequestApproval decides, and the button is also disabled while busy. The label names
		// _to as the end of the request.
		builder.AddAttribute(262, "disabled", !CanRequestApproval(period) || _busy);
		builder.AddAttribute(263, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RequestApprovalAsync));
		builder.OpenComponent<Icon>(264);
		builder.AddComponentParameter(265, "Name", "check-circle");
		builder.AddComponentParameter(266, "Size", TimelineRowHeight);
		builder.CloseComponent();
		builder.AddContent(267, T.Format("Anmod om godkendelse op til {0:dd-MM-yyyy}", _to));
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>The timeline dialog: a day to draw the working time on, then what it is logged on.</summary>
	private void BuildTimeline(RenderTreeBuilder builder, TimelineForm timeline)
	{
		// The overlay has no click handler of its own. The dialog closes only through Cancel or by
		// using the drawing.
		builder.OpenElement(271, "div");
		builder.AddAttribute(272, "class", "pos-overlay");
		builder.OpenElement(273, "div");
		builder.AddAttribute(274, "class", "pos-dialog tl-dialog");
		builder.AddEventStopPropagationAttribute(275, "onclick", true);
		builder.OpenElement(276, "h2");
		builder.AddContent(277, T["Log tid"]);
		builder.CloseElement();

		builder.OpenElement(279, "div");
		builder.AddAttribute(280, "class", "cal-form-row cal-form-when");
		builder.OpenElement(281, "span");
		builder.AddContent(282, T["Dato"]);
		builder.CloseElement();
		builder.OpenElement(284, "input");
		builder.AddAttribute(285, "class", "pos-field");
		builder.AddAttribute(286, "type", "date");
		builder.AddAttribute(287, "value", timeline.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
		// Changing the date keeps the drawn times. TakeDrawn pairs them with whatever date is
		// shown.
		builder.AddAttribute(288, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
			(ChangeEventArgs e) => timeline.Date = ParseDate(e.Value, timeline.Date)));
		builder.CloseElement();
		// The drawn range and its length appear once both ends are known.
		if (timeline.From is { } drawnFrom && timeline.To is { } drawnTo)
		{
			builder.OpenElement(289, "strong");
			builder.AddAttribute(290, "class", "tl-drawn");
			builder.AddContent(291, Clock(drawnFrom));
			builder.AddMarkupContent(292, "–");
			builder.AddContent(293, Clock(drawnTo));
			builder.AddMarkupContent(294, " · ");
			builder.AddContent(295, Hours((int)(drawnTo - drawnFrom).TotalMinutes));
			builder.CloseElement();
		}
		builder.CloseElement();

		builder.OpenElement(297, "div");
		builder.AddAttribute(298, "class", "tl-body");
		builder.OpenElement(299, "div");
		builder.AddAttribute(300, "class", "tl-scroller");
		// Captured for OnAfterRenderAsync, which scrolls this element.
		builder.AddElementReferenceCapture(301, value => _timelineScroller = value);
		builder.OpenElement(302, "div");
		builder.AddAttribute(303, "class", "tl-grid");

		builder.OpenElement(304, "div");
		builder.AddAttribute(305, "class", "tl-labels");
		// One label per hour, four slots tall, so each is 72 pixels high and lines up with the
		// slot grid.
		for (var hour = TimelineStartHour; hour < TimelineStartHour + TimelineSlots / 4; hour++)
		{
			builder.OpenElement(306, "div");
			builder.AddAttribute(307, "class", "tl-label");
			builder.AddAttribute(308, "style", $"height: {4 * TimelineRowHeight}px");
			builder.AddContent(309, hour.ToString("00", CultureInfo.InvariantCulture));
			builder.AddContent(310, ":00");
			builder.CloseElement();
		}
		builder.CloseElement();

		builder.OpenElement(312, "div");
		builder.AddAttribute(313, "class", "tl-slots");
		// This element is handed to the helper's timeline function on the first render after the
		// dialog opens.
		builder.AddElementReferenceCapture(314, value => _timelineSlots = value);
		for (var slot = 0; slot < TimelineSlots; slot++)
		{
			var time = SlotTime(slot);
			// Half-open: slot times from From up to, but not including, To are marked. 08:00 to
			// 09:00 marks slots 8 to 11.
			var marked = timeline.From is { } from && timeline.To is { } to && time >= from && time < to;
			builder.OpenElement(315, "div");
			builder.AddAttribute(316, "class",
				"tl-slot " + (slot % 4 == 0 ? "tl-hour" : "") + " " + (marked ? "tl-marked" : ""));
			// The slot's index, counted in the same way as the numbers TimelinePicked turns into
			// times.
			builder.AddAttribute(317, "data-slot", slot);
			builder.AddAttribute(318, "style", $"height: {TimelineRowHeight}px");
			builder.CloseElement();
		}
		// Time already logged that day is drawn over the slots, positioned by LoggedStyle.
		foreach (var (from, to, title) in LoggedOn(timeline.Date))
		{
			builder.OpenElement(319, "div");
			builder.AddAttribute(320, "class", "tl-logged");
			builder.AddAttribute(321, "style", LoggedStyle(from, to));
			builder.AddContent(322, title);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(324, "div");
		builder.AddAttribute(325, "class", "tl-choices");
		// Nothing can be chosen until a range is drawn.
		if (timeline.From is null)
		{
			builder.OpenElement(326, "p");
			builder.AddAttribute(327, "class", "pos-muted");
			builder.AddContent(328, T["Træk med fingeren hen over tidslinjen for at markere tiden."]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(329, "h3");
			builder.AddContent(330, T["Hvad skal tiden logges på?"]);
			builder.CloseElement();

			// Only rows with a task are offered. Rows with only an order are reached through the
			// add-order link.
			foreach (var row in (_period?.Rows ?? []).Where(it => it.TaskId is not null))
			{
				builder.OpenElement(331, "button");
				builder.AddAttribute(332, "class", "pos-customer tl-choice");
				builder.AddAttribute(333, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
					() => LogDrawnAsync(row.TaskId!.Value, RowTitle(row))));
				builder.OpenElement(334, "strong");
				builder.AddContent(335, row.OrderIdentifier);
				builder.AddContent(336, " ");
				builder.AddContent(337, row.Subject);
				builder.CloseElement();
				builder.OpenElement(338, "span");
				builder.AddAttribute(339, "class", "pos-customer-meta");
				builder.AddContent(340, row.TaskTitle);
				builder.AddContent(341, " ");
				builder.AddContent(342, row.Customer);
				builder.CloseElement();
				builder.CloseElement();
			}

			foreach (var general in _period?.GeneralTasks ?? [])
			{
				builder.OpenElement(343, "button");
				builder.AddAttribute(344, "class", "pos-customer tl-choice");
				builder.AddAttribute(345, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
					() => LogDrawnAsync(general.TaskId, general.Title)));
				builder.OpenElement(346, "strong");
				builder.AddContent(347, general.Title);
				builder.CloseElement();
				builder.OpenElement(348, "span");
				builder.AddAttribute(349, "class", "pos-customer-meta");
				builder.AddContent(350, T["Generel opgave"]);
				builder.CloseElement();
				builder.CloseElement();
			}

			builder.OpenElement(351, "button");
			builder.AddAttribute(352, "class", "pos-link");
			// Offline, the add-order link is disabled, since it needs live search and task lists.
			builder.AddAttribute(353, "disabled", !Access.IsOnline);
			builder.AddAttribute(354, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddOrderForDrawn));
			builder.AddAttribute(355, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
			builder.AddContent(356, T.Format("Tilføj {0} …", _orderCaption));
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(358, "div");
		builder.AddAttribute(359, "class", "pos-actions");
		builder.OpenElement(360, "button");
		builder.AddAttribute(361, "class", "pos-secondary");
		builder.AddAttribute(362, "data-hotkey", "Escape");
		// Cancel discards the dialog and whatever was drawn in it. _drawn is left as it was.
		builder.AddAttribute(363, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _timeline = null));
		builder.AddContent(364, T["Annullér"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>The log form: one day or a period, the product, the times and a description.</summary>
	private void BuildLogForm(RenderTreeBuilder builder, LogForm log)
	{
		builder.OpenElement(365, "div");
		builder.AddAttribute(366, "class", "pos-overlay");
		builder.OpenElement(367, "div");
		builder.AddAttribute(368, "class", "pos-dialog cal-create");
		builder.AddEventStopPropagationAttribute(369, "onclick", true);
		builder.OpenElement(370, "h2");
		builder.AddContent(371, T["Log tid"]);
		builder.CloseElement();
		builder.OpenElement(373, "p");
		builder.AddAttribute(374, "class", "myday-log-task");
		builder.AddContent(375, log.Title);
		builder.CloseElement();

		builder.OpenElement(377, "div");
		builder.AddAttribute(378, "class", "task-segments myday-log-modes");
		builder.OpenElement(379, "button");
		// Single-day mode is the one without ToDate. The two buttons switch the mode by clearing
		// or setting it.
		builder.AddAttribute(380, "class", log.ToDate is null ? "task-segment-on" : "");
		builder.AddAttribute(381, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => log.ToDate = null));
		builder.AddContent(382, T["Én dag"]);
		builder.CloseElement();
		builder.OpenElement(384, "button");
		builder.AddAttribute(385, "class", "myday-log-period " + (log.ToDate is not null ? "task-segment-on" : ""));
		builder.AddAttribute(386, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
			() => { log.ToDate ??= log.Date.AddDays(4); }));
		builder.AddContent(387, T["Periode"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(389, "div");
		builder.AddAttribute(390, "class", "cal-form-row cal-form-when");
		builder.OpenElement(391, "span");
		// In period mode the first date input serves as the "from" field.
		builder.AddContent(392, log.ToDate is null ? T["Dato"] : T["Fra"]);
		builder.CloseElement();
		builder.OpenElement(394, "input");
		builder.AddAttribute(395, "class", "pos-field");
		builder.AddAttribute(396, "type", "date");
		builder.AddAttribute(397, "value", log.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
		builder.AddAttribute(398, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
			(ChangeEventArgs e) => log.Date = ParseDate(e.Value, log.Date)));
		builder.CloseElement();
		if (log.ToDate is { } toDate)
		{
			builder.OpenElement(399, "span");
			builder.AddAttribute(400, "class", "myday-dash");
			builder.AddContent(401, T["til"]);
			builder.CloseElement();
			builder.OpenElement(403, "input");
			builder.AddAttribute(404, "class", "pos-field myday-log-to");
			builder.AddAttribute(405, "type", "date");
			builder.AddAttribute(406, "value", toDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
			builder.AddAttribute(407, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
				(ChangeEventArgs e) => log.ToDate = ParseDate(e.Value, toDate)));
			builder.CloseElement();
		}
		builder.CloseElement();

		if (log.ToDate is not null)
		{
			builder.OpenElement(408, "label");
			builder.AddAttribute(409, "class", "cal-form-row myday-log-workdays");
			builder.AddMarkupContent(410, "<span></span>");
			builder.OpenElement(411, "span");
			builder.OpenElement(412, "input");
			builder.AddAttribute(413, "type", "checkbox");
			// Shown only for periods, since a single day is logged whatever its weekday.
			builder.AddAttribute(414, "checked", BindConverter.FormatValue(log.OnlyWorkDays));
			builder.AddAttribute(415, "onchange", EventCallback.Factory.CreateBinder(this,
				(bool value) => log.OnlyWorkDays = value, log.OnlyWorkDays));
			builder.SetUpdatesAttributeName("checked");
			builder.CloseElement();
			builder.AddContent(416, " ");
			builder.AddContent(417, T["Kun arbejdsdage"]);
			builder.AddContent(418, " (");
			// Recomputed on each render, so the count follows changes to the dates and to the
			// checkbox.
			builder.AddContent(419, T.Format("{0} dage", LogDays(log).Count));
			builder.AddContent(420, ")");
			builder.CloseElement();
			builder.CloseElement();
		}

		// A product choice is offered only when there is more than one option. Otherwise the form
		// keeps the default.
		if (_hourProducts is { Options.Count: > 1 } products)
		{
			builder.OpenElement(421, "label");
			builder.AddAttribute(422, "class", "cal-form-row");
			builder.OpenElement(423, "span");
			builder.AddContent(424, T["Timeprodukt"]);
			builder.CloseElement();
			builder.OpenElement(426, "select");
			builder.AddAttribute(427, "class", "pos-field myday-log-product");
			// The binder converts the selected option's value back to a nullable id.
			builder.AddAttribute(428, "value", BindConverter.FormatValue(log.HourProductId));
			builder.AddAttribute(429, "onchange", EventCallback.Factory.CreateBinder(this,
				(int? value) => log.HourProductId = value, log.HourProductId));
			builder.SetUpdatesAttributeName("value");
			foreach (var product in products.Options)
			{
				builder.OpenElement(430, "option");
				builder.AddAttribute(431, "value", product.ProductId);
				builder.AddContent(432, product.Name);
				builder.AddContent(433, product.IsOvertime ? " (" + T["overtid"] + ")" : "");
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(434, "div");
		builder.AddAttribute(435, "class", "cal-form-row cal-form-when");
		builder.OpenElement(436, "span");
		builder.AddContent(437, T["Tid"]);
		builder.CloseElement();
		builder.OpenElement(439, "input");
		builder.AddAttribute(440, "class", "pos-field");
		builder.AddAttribute(441, "type", "time");
		builder.AddAttribute(442, "value", Clock(log.From));
		builder.AddAttribute(443, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
			(ChangeEventArgs e) => log.From = ParseTime(e.Value, log.From)));
		builder.CloseElement();
		builder.AddMarkupContent(445, "<span class=\"myday-dash\">–</span>");
		builder.OpenElement(446, "input");
		builder.AddAttribute(447, "class", "pos-field");
		builder.AddAttribute(448, "type", "time");
		builder.AddAttribute(449, "value", Clock(log.To));
		builder.AddAttribute(450, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
			(ChangeEventArgs e) => log.To = ParseTime(e.Value, log.To)));
		builder.CloseElement();
		builder.OpenElement(452, "strong");
		// The shown duration is clamped at zero while the times are reversed. Saving rejects that
		// case.
		builder.AddContent(453, Hours(Math.Max(0, (int)(log.To.ToTimeSpan() - log.From.ToTimeSpan()).TotalMinutes)));
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(455, "label");
		builder.AddAttribute(456, "class", "cal-form-row");
		builder.OpenElement(457, "span");
		builder.AddContent(458, T["Beskrivelse"]);
		builder.CloseElement();
		builder.OpenElement(459, "input");
		builder.AddAttribute(460, "data-scan", "field");
		builder.AddAttribute(461, "class", "pos-field");
		builder.AddAttribute(462, "value", BindConverter.FormatValue(log.Description));
		builder.AddAttribute(463, "onchange", EventCallback.Factory.CreateBinder(this,
			(string? value) => log.Description = value, log.Description));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();

		if (_logError is not null)
		{
			builder.OpenElement(464, "p");
			builder.AddAttribute(465, "class", "pos-error");
			builder.AddContent(466, _logError);
			builder.CloseElement();
		}

		builder.OpenElement(467, "div");
		builder.AddAttribute(468, "class", "pos-actions");
		builder.OpenElement(469, "button");
		builder.AddAttribute(470, "class", "pos-secondary");
		builder.AddAttribute(471, "data-hotkey", "Escape");
		builder.AddAttribute(472, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _log = null));
		builder.AddContent(473, T["Annullér"]);
		builder.CloseElement();
		// Offered only while the period lacks time. The label shows how much is missing.
		if (_period is { MissingMinutes: > 0 } period)
		{
			builder.OpenElement(474, "button");
			builder.AddAttribute(475, "class", "pos-secondary");
			builder.AddAttribute(476, "disabled", !Access.IsOnline || _busy);
			builder.AddAttribute(477, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => FillMissingAsync(log)));
			builder.AddAttribute(478, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
			builder.AddContent(479, T.Format("Fyld manglende tid ({0})", Hours(period.MissingMinutes)));
			builder.CloseElement();
		}
		builder.OpenElement(480, "button");
		builder.AddAttribute(481, "class", "pos-primary myday-log-save");
		// Saving does not set _busy, but it is blocked while another operation holds it.
		builder.AddAttribute(482, "disabled", _busy);
		builder.AddAttribute(483, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SaveLogAsync(log)));
		builder.AddContent(484, T["Registrér"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>The add-order dialog: the order, then a task or a task type, and the full list picker.</summary>
	private void BuildAddForm(RenderTreeBuilder builder, AddForm add)
	{
		builder.OpenElement(485, "div");
		builder.AddAttribute(486, "class", "pos-overlay");
		// Clicking outside the dialog clears _add alone. The Cancel button goes through CancelAdd,
		// which also drops the drawn rectangle.
		builder.AddAttribute(487, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _add = null));
		builder.OpenElement(488, "div");
		builder.AddAttribute(489, "class", "pos-dialog cal-create");
		// Stops a click inside the dialog from reaching the overlay and closing it.
		builder.AddEventStopPropagationAttribute(490, "onclick", true);
		builder.OpenElement(491, "h2");
		builder.AddContent(492, T.Format("Tilføj {0}", _orderCaption));
		builder.CloseElement();

		// The step decides the content: the order search, the order's tasks, or the task types for
		// a new task.
		switch (add.Step)
		{
			case AddStep.Order:
				builder.OpenElement(493, "form");
				builder.AddAttribute(494, "class", "pos-line-edit");
				// Submitting the form, for example with Enter, runs the search with the bound
				// text.
				builder.AddAttribute(495, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, () => SearchOrdersAsync(add)));
				builder.OpenElement(496, "input");
				builder.AddAttribute(497, "class", "pos-field pos-search-input myday-order-search");
				builder.AddAttribute(498, "data-hotkey", "Alt+S");
				builder.AddAttribute(499, "placeholder", T["Nummer, kunde, emne …"]);
				builder.AddAttribute(500, "autocomplete", "off");
				builder.AddAttribute(501, "data-scan", "field");
				builder.AddAttribute(502, "value", BindConverter.FormatValue(add.Search));
				builder.AddAttribute(503, "onchange", EventCallback.Factory.CreateBinder(this,
					(string? value) => add.Search = value, add.Search));
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();
				builder.OpenElement(505, "button");
				// A plain button, so a click opens the picker without submitting the search form.
				builder.AddAttribute(506, "type", "button");
				builder.AddAttribute(507, "class", "pos-secondary myday-full-search");
				builder.AddAttribute(508, "disabled", !Access.IsOnline);
				builder.AddAttribute(509, "title", Access.IsOnline ? T["Søg i hele listen med filtre"] : T["Kræver forbindelse"]);
				builder.AddAttribute(510, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _picker = true));
				builder.OpenComponent<Icon>(511);
				builder.AddComponentParameter(512, "Name", "search");
				builder.AddComponentParameter(513, "Size", TimelineRowHeight);
				builder.CloseComponent();
				builder.AddContent(514, T["Fuld søgning"]);
				builder.CloseElement();
				builder.CloseElement();

				builder.OpenElement(516, "div");
				builder.AddAttribute(517, "class", "myday-picks");
				// Shows at most twenty, as trimmed by SearchOrdersAsync. Picking one goes to
				// StartAddForOrderAsync.
				foreach (var order in add.Orders)
				{
					builder.OpenElement(518, "button");
					builder.AddAttribute(519, "class", "pos-customer");
					builder.AddAttribute(520, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PickOrderAsync(add, order)));
					builder.OpenElement(521, "strong");
					builder.AddContent(522, "#");
					builder.AddContent(523, order.Identifier);
					builder.AddContent(524, " ");
					builder.AddContent(525, order.Subject);
					builder.CloseElement();
					builder.OpenElement(527, "span");
					builder.AddAttribute(528, "class", "pos-customer-meta");
					builder.AddContent(529, order.TypeName);
					builder.AddMarkupContent(530, " · ");
					builder.AddContent(531, order.CustomerName);
					builder.AddMarkupContent(532, " · ");
					builder.AddContent(533, order.StateName);
					builder.CloseElement();
					builder.CloseElement();
				}
				builder.CloseElement();
				break;

			case AddStep.Task:
				builder.OpenElement(534, "p");
				builder.AddContent(535, T["Vælg opgave, der skal logges tid på"]);
				builder.CloseElement();
				builder.OpenElement(537, "div");
				builder.AddAttribute(538, "class", "myday-picks");
				foreach (var task in add.Tasks)
				{
					builder.OpenElement(539, "button");
					builder.AddAttribute(540, "class", "pos-customer");
					// Logging on a listed task closes this dialog and opens the log form, using
					// any drawn times.
					builder.AddAttribute(541, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LogTaskAsync(task.TaskId, task.Title)));
					builder.OpenElement(542, "strong");
					builder.AddContent(543, task.Title);
					builder.CloseElement();
					if (task.IsMain)
					{
						builder.OpenElement(544, "span");
						builder.AddAttribute(545, "class", "pos-customer-meta");
						builder.AddContent(546, T["Hovedopgave"]);
						builder.CloseElement();
					}
					builder.CloseElement();
				}
				builder.OpenElement(547, "button");
				builder.AddAttribute(548, "class", "pos-link");
				// Goes to the type step to create another task, even though the order has tasks
				// already.
				builder.AddAttribute(549, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => add.Step = AddStep.TaskType));
				builder.AddContent(550, T["Ny opgave til tidsregistrering"]);
				builder.CloseElement();
				builder.CloseElement();
				break;

			case AddStep.TaskType:
				builder.OpenElement(551, "p");
				builder.AddContent(552, T["Opgavetype for ny opgave for at logge arbejde"]);
				builder.CloseElement();
				builder.OpenElement(554, "div");
				builder.AddAttribute(555, "class", "myday-picks");
				foreach (var type in add.Types)
				{
					builder.OpenElement(556, "button");
					builder.AddAttribute(557, "class", "pos-customer");
					builder.AddAttribute(558, "style", "--cal-color: " + type.Color);
					// Creates a task with this type on the chosen order, then logs on it.
					builder.AddAttribute(559, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NewLoggingTaskAsync(add, type)));
					builder.OpenElement(560, "strong");
					builder.AddContent(561, type.Name);
					builder.CloseElement();
					builder.CloseElement();
				}
				builder.CloseElement();
				break;
		}

		if (_addError is not null)
		{
			builder.OpenElement(562, "p");
			builder.AddAttribute(563, "class", "pos-error");
			builder.AddContent(564, _addError);
			builder.CloseElement();
		}

		builder.OpenElement(565, "div");
		builder.AddAttribute(566, "class", "pos-actions");
		builder.OpenElement(567, "button");
		builder.AddAttribute(568, "class", "pos-secondary");
		builder.AddAttribute(569, "data-hotkey", "Escape");
		// Cancel also drops the drawn rectangle.
		builder.AddAttribute(570, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelAdd));
		builder.AddContent(571, T["Annullér"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		// The full picker renders over the dialog. A pick continues the same form, and closing
		// returns to the search step.
		if (_picker)
		{
			builder.OpenComponent<SalesOrderPicker>(572);
			builder.AddComponentParameter(573, "Title", T.Format("Vælg {0}", _orderCaption));
			builder.AddComponentParameter(574, "OnPick", EventCallback.Factory.Create<SalesOrderListItem>(this,
				order => PickFromListAsync(add, order)));
			builder.AddComponentParameter(575, "OnClose", EventCallback.Factory.Create(this, () => _picker = false));
			builder.CloseComponent();
		}
	}

	/// <summary>
	/// Order is the first member and so the default for a new form.
	/// </summary>
	private enum AddStep { Order, Task, TaskType }

	/// <summary>The add-order dialog's state: which order, then the task to log on.</summary>
	private sealed class AddForm
	{
		/// <summary>
		/// Starts on Order. StartAddForOrderAsync moves it on, and the task step's link moves it to
		/// TaskType.
		/// </summary>
		public AddStep Step { get; set; }

		public string? Search { get; set; }

		/// <summary>
		/// Replaced as a whole by each search, never appended to.
		/// </summary>
		public required IReadOnlyList<SalesOrderListItem> Orders { get; set; }

		/// <summary>
		/// Zero until an order is chosen. NewLoggingTaskAsync is only reachable after that.
		/// </summary>
		public int OrderId { get; set; }

		/// <summary>
		/// The chosen order's identifier. It is also the title of a log form opened on a newly
		/// created task.
		/// </summary>
		public string Identifier { get; set; } = "";

		/// <summary>
		/// The chosen order's tasks. Exactly one main task skips this step entirely.
		/// </summary>
		public required IReadOnlyList<MyDayOrderTask> Tasks { get; set; }

		public required IReadOnlyList<CalendarTaskType> Types { get; set; }
	}
}
