/*
 * Backs a page listing the user's tasks, where a task's state can be changed and work time logged,
 * whether online or offline. Loading goes through TaskService, which refreshes from the server
 * only when asked, and also reads the date up to which time is approved and locked. Opening a task
 * fetches its unfinished journal entries and proposes a time slot after today's latest registered
 * end. Each change is written through TaskService, then AfterChangeAsync refreshes the open
 * entries, runs the journal when online and re-reads the task.
 */
using Qualara.PointOfSale.OfflinePos.Mobile.Tasks;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Components;

public partial class TasksPage
{
	private DateTimeOffset? _fetchedAt;
	private IReadOnlyList<TaskView> _tasks = [];

	/// <summary>Valgt opgave — alle dens oplysninger.</summary>
	private TaskView? _task;

	/// <summary>Registreringer der endnu ikke er afsluttet på denne opgave.</summary>
	private IReadOnlyList<JournalEntry> _changes = [];
	private DateTime _date;
	private TimeOnly _from = new(08, 00);
	private TimeOnly _to = new(09, 00);
	private string? _description;

	private DateTimeOffset? _lockedUpTo;
	private string? _message;
	private string? _loadError;
	private bool _messageIsError;
	private bool _busy;

	[Inject] private SafeLoad Loader { get; set; } = default!;
	[Inject] private TimeProvider Clock { get; set; } = default!;
	[Inject] private JournalRunner Runner { get; set; } = default!;
	[Inject] private SaperaSession Session { get; set; } = default!;
	[Inject] private TaskService Tasks { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	/// <summary>
	/// Length of the entered slot in minutes; zero or negative when the end is not after the start,
	/// e.g. 09:30 to 09:00 gives -30, which RegisterAsync rejects.
	/// </summary>
	private int Minutes => (int)(_to.ToTimeSpan() - _from.ToTimeSpan()).TotalMinutes;
	private string Duration => Minutes > 0 ? Hours(Minutes) : "";

	/// <summary>
	/// Statusskiftet opgaven står til, mens det afventer forbindelse.
	/// </summary>
	private int? PendingStateId => _changes
		.LastOrDefault(it => it.Kind == "task.state" && it.State == JournalState.Pending)
		?.Payload is { } payload
			? TaskService.Read<TaskStateChange>(payload).StateId
			: null;

	protected override async Task OnInitializedAsync()
	{
		_date = Clock.GetLocalNow().Date;
		await LoadAsync(Session.IsOnline);
	}

	private async Task LoadAsync(bool refresh)
	{
		_busy = true;
		try
		{
			// The tuple assignment sets both the task list and the fetch time from one MineAsync
			// result; whatever RunAsync returns is kept as the load error.
			_loadError = await Loader.RunAsync(async () =>
				(_tasks, _fetchedAt) = await Tasks.MineAsync(refresh));
			_lockedUpTo = Tasks.LockedUpTo();
		}
		finally { _busy = false; }
	}

	private void Open(TaskView task)
	{
		_task = task;
		_changes = Tasks.OpenChanges(task.Id);
		_message = null;
		// Dagens indtastning fortsætter fra sidst registrerede slut.
		var today = Clock.GetLocalNow().Date;
		// Gathers today's end minutes from saved worklogs and from unfinished worklog entries;
		// OfType<int> drops ends that are null.
		var used = task.Worklogs.Where(it => it.Date.Date == today).Select(it => it.EndMinutes)
			.Concat(_changes.Where(it => it.Kind == "task.worklog")
				.Select(it => TaskService.Read<WorklogChange>(it.Payload))
				.Where(it => it.Date.Date == today).Select(it => it.EndMinutes))
			.OfType<int>().ToList();
		_date = today;
		// Starts at the latest end, capped at 23:00 (1380 minutes), so an end of 990 proposes
		// 16:30 to 17:30; with no ends it falls back to 08:00.
		_from = used.Count > 0 ? TimeOnly.FromTimeSpan(TimeSpan.FromMinutes(Math.Min(used.Max(), 23 * 60))) : new(08, 00);
		_to = _from.AddMinutes(60);
	}

	private void Close()
	{
		_task = null;
		// Reloads from the local store without a server refresh, and calls StateHasChanged itself
		// because Close does not await the reload.
		InvokeAsync(async () =>
		{
			await LoadAsync(false);
			StateHasChanged();
		});
	}

	private async Task ChangeStateAsync(TaskStateOption state)
	{
		// Ignores the pick when no task is open or it equals the pending state, or the task's
		// current state if nothing is pending.
		if (_task is not { } task || state.Id == (PendingStateId ?? task.StateId)) return;
		Tasks.ChangeState(task, state);
		await AfterChangeAsync();
	}

	private async Task RegisterAsync()
	{
		if (_task is not { } task) return;
		_messageIsError = true;
		if (Minutes <= 0)
		{
			_message = T["Til-tidspunktet skal være efter fra-tidspunktet"];
			return;
		}
		// Days on or before the locked date are refused.
		if (_lockedUpTo is { } locked && _date.Date <= locked.Date)
		{
			_message = T.Format("Tiden for {0:dd-MM} er godkendt og låst", _date);
			return;
		}
		Tasks.RegisterTime(task, new DateTimeOffset(_date.Date),
			(int)_from.ToTimeSpan().TotalMinutes, (int)_to.ToTimeSpan().TotalMinutes, Minutes, _description);
		_messageIsError = false;
		_message = Session.IsOnline ? T.Format("{0} registreret", Hours(Minutes))
			: T.Format("{0} registreret — sendes når der er forbindelse", Hours(Minutes));
		_description = null;
		(_from, _to) = (_to, _to.AddMinutes(Minutes));
		await AfterChangeAsync();
	}

	private async Task AfterChangeAsync()
	{
		if (_task is not { } task) return;
		// Refreshed and rendered before the runner starts, so the new entry shows as pending while
		// it is sent.
		_changes = Tasks.OpenChanges(task.Id);
		StateHasChanged();
		if (Session.IsOnline) await Runner.RunAsync();
		// Keeps the old task view when the store no longer returns it.
		_task = Tasks.Get(task.Id) ?? task;
		_changes = Tasks.OpenChanges(task.Id);
	}

	/// <summary>
	/// Formats minutes as hh:mm, e.g. 605 gives "10:05"; null gives an empty string.
	/// </summary>
	private static string Time(int? minutes) => minutes is { } value ? $"{value / 60:00}:{value % 60:00}" : "";
	/// <summary>
	/// Whole hours are not padded, e.g. 90 gives "1:30 t".
	/// </summary>
	private static string Hours(int minutes) => $"{minutes / 60}:{minutes % 60:00} t";

	/// <summary>
	/// Any state kind other than Done and InProgress gets the neutral tone.
	/// </summary>
	private static string TaskTone(Qualara.Scheduling.Web.ServiceClients.TaskStateKind kind) => kind switch
	{
		Qualara.Scheduling.Web.ServiceClients.TaskStateKind.Done => "ok",
		Qualara.Scheduling.Web.ServiceClients.TaskStateKind.InProgress => "info",
		_ => "neutral"
	};

	/// <summary>
	/// Any state kind other than Done and InProgress gets the file icon.
	/// </summary>
	private static string TaskIcon(Qualara.Scheduling.Web.ServiceClients.TaskStateKind kind) => kind switch
	{
		Qualara.Scheduling.Web.ServiceClients.TaskStateKind.Done => "check-circle",
		Qualara.Scheduling.Web.ServiceClients.TaskStateKind.InProgress => "clock",
		_ => "file"
	};
}
