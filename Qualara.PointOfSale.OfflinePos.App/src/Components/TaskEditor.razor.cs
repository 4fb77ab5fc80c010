/*
 * A Blazor form for creating or editing one task. OnParametersSet copies the given task, or the
 * defaults for a new one, into private fields once per task instance. The input handlers then
 * change only those fields. SaveAsync checks the fields and builds a TaskChange that holds just
 * the values that differ from the loaded task, then hands it to OnSave. Attachments are listed,
 * uploaded and removed through Board, but only for a task that already has a server id while the
 * register is online. Worklogs are registered through TaskService and sent with JournalRunner when
 * there is a connection.
 */
using Qualara.PointOfSale.OfflinePos.App.Components;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.PointOfSale.OfflinePos.Mobile.Tasks;
using Qualara.PointOfSale.OfflinePos.Orders.Components;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Qualara.Scheduling.Web.ServiceClients;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Create and edit a task: everything filled in once, on one screen.</summary>
public partial class TaskEditor
{
	#region Inject

	/// <summary>
	/// Supplies the local clock for the default worklog window and for the fallback start of a
	/// repeat's end date.
	/// </summary>
	[Inject] private TimeProvider Time { get; set; }
	[Inject] private JournalRunner Runner { get; set; }
	[Inject] private TaskService Worklogs { get; set; }
	[Inject] private ProductImages Images { get; set; }
	[Inject] private Assistant Ai { get; set; }
	[Inject] private RegisterAccess Access { get; set; }
	[Inject] private TaskBoard Board { get; set; }
	[Inject] private FieldStyle Fields { get; set; }
	[Inject] private UiErrors Errors { get; set; }
	[Inject] private Texts T { get; set; }

	#endregion

	#region Parameters

	/// <summary>The task being edited; null creates one.</summary>
	[Parameter] public TaskItem? Task { get; set; }

	/// <summary>The task types the register may see.</summary>
	[Parameter, EditorRequired] public required IReadOnlyList<TaskTypeInfo> Types { get; set; }

	/// <summary>The people a task can be assigned to.</summary>
	[Parameter, EditorRequired] public required IReadOnlyList<CalendarPerson> People { get; set; }

	/// <summary>The type a new task starts out as.</summary>
	[Parameter] public int? DefaultTypeId { get; set; }

	/// <summary>The user a new task is assigned to.</summary>
	[Parameter] public int? DefaultUserId { get; set; }

	/// <summary>Name of a user the register knows of that is not in People.</summary>
	[Parameter] public Func<int, string?>? NameOf { get; set; }

	/// <summary>The saved task, new or not.</summary>
	[Parameter] public EventCallback<TaskChange> OnSave { get; set; }

	/// <summary>Leave without changing anything.</summary>
	[Parameter] public EventCallback OnCancel { get; set; }

	/// <summary>Delete the task. Only offered for tasks not tied to a sales order.</summary>
	[Parameter] public EventCallback<TaskItem> OnDelete { get; set; }

	/// <summary>Open the sales order the task is tied to.</summary>
	[Parameter] public EventCallback<int> OnOpenOrder { get; set; }

	/// <summary>Open the sales quote the task is tied to.</summary>
	[Parameter] public EventCallback<int> OnOpenQuote { get; set; }

	/// <summary>A link between the task and a sales order changed; edit again to refresh it.</summary>
	[Parameter] public EventCallback OnChanged { get; set; }

	#endregion

	/// <summary>
	/// The form state. OnParametersSet or ResetForType fills these fields, the handlers change
	/// them, and SaveAsync compares them with the loaded task.
	/// </summary>
	private int? _typeId;
	private string _title = "";
	private string? _headline;
	private int? _stateId;
	private int _priorityId;
	private DateOnly? _date;
	private TimeOnly _time = new(9, 0);
	private int _minutes = 60;
	private bool _allDay;
	private bool _floating;
	private TaskRepeat _repeat = TaskRepeat.None;
	private bool _confirmDelete;
	private int? _customerId;
	private string? _customerName;
	private bool _pickCustomer;
	private bool _pickOrder;
	private bool _linking;
	/// <summary>
	/// User ids without duplicates: the loaded list is passed through Distinct and AddPerson skips
	/// ids already present.
	/// </summary>
	private List<int> _people = [];
	private string? _description;
	private Dictionary<string, string> _fields = new();
	private string _color = "#3b82f6";
	private string? _error;
	/// <summary>
	/// Together with _isLoaded, this records which task instance the form was filled from. The
	/// check is by reference, so a new instance with the same id refills the form.
	/// </summary>
	private TaskItem? _loadedFor;
	private bool _isLoaded;
	private IReadOnlyList<TaskAttachment>? _attachments;
	private bool _uploading;
	private DateOnly _logDate;
	private TimeOnly _logFrom;
	private TimeOnly _logTo;
	private string? _logText;
	private string? _logMessage;
	/// <summary>
	/// The task instance whose attachments were fetched, compared by reference so the list is
	/// loaded once per instance.
	/// </summary>
	private TaskItem? _attachmentsFor;

	private static readonly int[] Durations = { 15, 30, 45, 60, 90, 120, 180, 240, 480 };
	private static readonly string[] Colors = { "#e11d48", "#f97316", "#eab308", "#22c55e", "#14b8a6", "#3b82f6", "#8b5cf6", "#64748b" };
	private static readonly DayOfWeek[] WeekDays =
	{
		DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday,
		DayOfWeek.Saturday, DayOfWeek.Sunday
	};

	/// <summary>
	/// Looked up from Types on every access. It is null when no type is chosen or the chosen id is
	/// not in Types.
	/// </summary>
	private TaskTypeInfo? Type => Types.FirstOrDefault(it => it.Id == _typeId);

	protected override async Task OnParametersSetAsync()
	{
		var task = Task;
		// Skips new tasks, tasks with a non-positive id, tasks that still have a LocalId, offline
		// registers, and an instance whose list was already requested.
		if (task is null || task.Id <= 0 || task.LocalId is not null || !Access.IsOnline || ReferenceEquals(_attachmentsFor, task))
		{
			return;
		}

		// Set before the await, so another parameter pass for the same instance returns early
		// instead of fetching again.
		_attachmentsFor = task;
		_attachments = null;
		try
		{
			_attachments = await Board.AttachmentsAsync(task.Id);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// On failure the list becomes empty rather than null, and the error is reported.
			_attachments = Array.Empty<TaskAttachment>();
			_error = Errors.Report(ex);
		}
	}

	/// <summary>Upload the file the user picked to the task on Sapera.</summary>
	private async Task AttachAsync(TaskItem task, InputFileChangeEventArgs e)
	{
		_uploading = true;
		_error = null;
		try
		{
			// The limit is 20 × 1024 × 1024 = 20,971,520 bytes. The file is copied fully into a
			// MemoryStream so the upload gets a seekable stream.
			await using var stream = e.File.OpenReadStream(maxAllowedSize: 20 * 1024 * 1024);
			await using var copy = new MemoryStream();
			await stream.CopyToAsync(copy);
			// CopyToAsync leaves the copy at its end; without rewinding, the upload would read
			// zero bytes.
			copy.Position = 0;
			await Board.AttachAsync(task.Id, copy, e.File.Name, e.File.ContentType);
			_attachments = await Board.AttachmentsAsync(task.Id);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// An IOException is shown as the file-size message; any other error shows only the
			// first line of its message.
			_error = ex is IOException ? T["Filen er for stor (højst 20 MB)."] : ex.Message.Split('\n')[0];
		}
		finally
		{
			// Clears the busy flag whether the upload succeeded or failed.
			_uploading = false;
		}
	}

	private async Task DetachAsync(TaskItem task, TaskAttachment file)
	{
		_error = null;
		try
		{
			await Board.DetachAsync(task.Id, file.MediaItemId);
			_attachments = await Board.AttachmentsAsync(task.Id);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = ex.Message.Split('\n')[0];
		}
	}

	/// <summary>Log a worklog the way a mobile echo would, and send it if there is a connection.</summary>
	private async Task LogTimeAsync(TaskItem task)
	{
		// Uses the local copy of the task first and fetches it only when online; with neither,
		// nothing is registered.
		var requested = Worklogs.Get(task.Id);
		if (requested is null && Access.IsOnline)
		{
			requested = await Worklogs.FetchAsync(task.Id);
		}

		if (requested is null)
		{
			_error = T["Opgaven er ikke hentet til kassen endnu — kræver forbindelse første gang."];
			return;
		}

		// For example, 08:00 to 09:30 gives 90 minutes, passed on with from = 480 and to = 570
		// minutes since midnight.
		var minutes = (int)(_logTo - _logFrom).TotalMinutes;
		// The offset is taken for that date's midnight in the local zone, so daylight-saving days
		// get their own offset.
		var date = _logDate.ToDateTime(TimeOnly.MinValue);
		Worklogs.RegisterTime(requested, new DateTimeOffset(date, TimeZoneInfo.Local.GetUtcOffset(date)),
			(int)_logFrom.ToTimeSpan().TotalMinutes, (int)_logTo.ToTimeSpan().TotalMinutes, minutes, _logText);
		_logText = null;
		// The confirmation uses Hours, so 90 minutes reads "1:30".
		_logMessage = T.Format("{0} registreret", Hours(minutes));
		if (Access.IsOnline)
		{
			try
			{
				// Sends queued journal entries right away; only the first line of an error is
				// shown.
				await Runner.RunAsync();
			}
			catch (Exception ex) when (ex is not OutOfMemoryException)
			{
				_error = ex.Message.Split('\n')[0];
			}
		}
	}

	protected override void OnInitialized()
	{
		// The default worklog window is the previous full hour: at 14:37 it is 13:00–14:00. During
		// hour 0, Math.Max makes it 00:00–00:00.
		var now = Time.GetLocalNow();
		_logDate = DateOnly.FromDateTime(now.Date);
		_logFrom = new TimeOnly(Math.Max(0, now.Hour - 1), 0);
		_logTo = new TimeOnly(now.Hour, 0);
	}

	protected override void OnParametersSet() // Fill the form once per task, so it is not rebuilt on every click while it is being edited.
	{
		// Returns early for the same instance, so edits in progress survive re-renders.
		if (_isLoaded && ReferenceEquals(_loadedFor, Task))
		{
			return;
		}

		_isLoaded = true;
		_loadedFor = Task;
		_error = null;
		if (Task is { } task)
		{
			_typeId = task.TypeId;
			_title = task.Title;
			_headline = task.Headline;
			_stateId = task.StateId;
			_priorityId = task.PriorityId ?? 0;
			_date = task.Day;
			// An existing task's start is shown in local time; a task without a start shows 09:00.
			_time = task.From is { } from ? TimeOnly.FromDateTime(from.LocalDateTime) : new TimeOnly(9, 0);
			// Duration comes from From and To when the end is after the start, so 10:00–11:30
			// gives 90. Otherwise it is the type's expected minutes, or 60. Type reads the _typeId
			// set just above.
			_minutes = task.From is { } start && task.To is { } end && end > start ? (int)(end - start).TotalMinutes
				: Type?.ExpectedMinutes ?? 60;
			_allDay = task.IsAllDay;
			_floating = task.IsFloating;
			_repeat = task.Repeat;
			_people = task.Assignees.Select(it => it.UserId).Distinct().ToList();
			_description = task.Description;
			// Copied so form edits do not change the task's own dictionary until a save.
			_fields = task.Fields.ToDictionary(it => it.Key, it => it.Value);
			_color = task.Color;
			(_customerId, _customerName) = (task.CustomerActorId, task.Customer);
		}
		else
		{
			// A new task takes DefaultTypeId, or else the first listed type, and ResetForType then
			// fills that type's defaults.
			_typeId = DefaultTypeId ?? Types.FirstOrDefault()?.Id;
			_title = "";
			(_headline, _description, _date, _time, _allDay, _floating, _repeat) = (null, null, null, new TimeOnly(9, 0), false, false, TaskRepeat.None);
			(_customerId, _customerName) = (null, null);
			// The default user is added only when the chosen type assigns people; this relies on
			// _typeId being set first.
			_people = DefaultUserId is { } user && Type?.AssigneeTypeId is not null ? [user] : [];
			ResetForType();
		}
	}

	/// <summary>A number field takes an arithmetic expression and stores its result; anything else is kept as typed.</summary>
	private static string? Calculated(string? text, string kind) => kind switch
	{
		"int" => NumberExpression.EvaluateWhole(text)?.ToString(CultureInfo.InvariantCulture) ?? text,
		_ => NumberExpression.Evaluate(text)?.ToString(CultureInfo.InvariantCulture) ?? text
	};

	private void TypeChanged(ChangeEventArgs e)
	{
		// Values that do not parse as an integer are ignored and the type stays unchanged.
		if (!int.TryParse(e.Value as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out var id))
		{
			return;
		}

		_typeId = id;
		// A new task gets all of the type's defaults. An existing task keeps its other values, but
		// the state moves to the type's first open state and the type-specific fields are cleared.
		if (Task is null)
		{
			ResetForType();
		}
		else
		{
			_stateId = Type?.FirstOpen?.Id;
			// The priority is kept if the new type has it; otherwise it becomes the type's medium
			// priority, or 0. The == true check leaves it unchanged when Type is null.
			if (Type?.Priorities.All(it => it.Id != _priorityId) == true)
			{
				_priorityId = Type.Priorities.FirstOrDefault(it => it.Kind == TaskPriorityKind.Medium)?.Id ?? 0;
			}

			_fields = new();
		}

		// Types without an assignee type cannot have people, so the list is emptied.
		if (Type?.AssigneeTypeId is null)
		{
			_people.Clear();
		}
	}

	private void ResetForType()
	{
		_stateId = Type?.FirstOpen?.Id;
		// Uses the medium priority first. Without one, a required priority falls back to the first
		// priority in the list, and anything else to 0, which means none. A required type with no
		// priorities also ends at 0.
		_priorityId = Type?.Priorities.FirstOrDefault(it => it.Kind == TaskPriorityKind.Medium)?.Id ??
			(Type?.IsPriorityRequired == true ? Type.Priorities.FirstOrDefault()?.Id : 0) ?? 0;
		_color = Type?.Color ?? "#3b82f6";
		_minutes = Type?.ExpectedMinutes ?? 60;
		_fields = new();
		// Clears the repeat when the type does not allow recurrence.
		if (Type?.IsRecurrenceAllowed != true)
		{
			_repeat = TaskRepeat.None;
		}
	}

	/// <summary>
	/// An empty or invalid value sets the date to null, which removes the date.
	/// </summary>
	private void DateChanged(ChangeEventArgs e) => _date = ParseDate(e.Value);

	private void FloatingChanged(ChangeEventArgs e)
	{
		// Floating and all-day exclude each other, so turning one on turns the other off.
		_floating = e.Value is bool it && it;
		if (_floating)
		{
			_allDay = false;
		}
	}

	private void AllDayChanged(ChangeEventArgs e)
	{
		_allDay = e.Value is bool it && it;
		if (_allDay)
		{
			_floating = false;
		}
	}

	/// <summary>
	/// Flag fields are stored as the strings "true" and "false", like the other field values.
	/// </summary>
	private void SetFlag(string systemName, ChangeEventArgs e) => _fields[systemName] = e.Value is bool it && it ? "true" : "false";

	/// <summary>
	/// Builds a new Days list and a new repeat value instead of changing the existing list in
	/// place.
	/// </summary>
	private void ToggleDay(DayOfWeek day) => _repeat = _repeat with
	{
		Days = _repeat.Days.Contains(day) ? _repeat.Days.Where(it => it != day).ToList() : _repeat.Days.Append(day).ToList()
	};

	private void RepeatKindChanged(ChangeEventArgs e) => _repeat = _repeat with { Kind = e.Value as string ?? "none" };

	/// <summary>
	/// An invalid interval falls back to 1, while invalid end values keep the previous ones.
	/// </summary>
	private void IntervalChanged(ChangeEventArgs e) => _repeat = _repeat with { Interval = Positive(e.Value) ?? 1 };

	private void EndsOnChanged(ChangeEventArgs e) => _repeat = _repeat with { EndsOn = ParseDate(e.Value) ?? _repeat.EndsOn };

	private void EndsAfterChanged(ChangeEventArgs e) => _repeat = _repeat with { EndsAfter = Positive(e.Value) ?? _repeat.EndsAfter };

	/// <summary>The positive whole number typed, also as an arithmetic expression; null otherwise.</summary>
	private static int? Positive(object? value) => NumberExpression.EvaluateWhole(value as string) is { } count && count > 0 ? count : null;

	/// <summary>
	/// "on" ends the repeat three months after the task day, or after today when there is no date;
	/// AddMonths clamps to the last day of a shorter month. "after" defaults to 10 occurrences, and
	/// anything else removes the end.
	/// </summary>
	private void EndsChanged(ChangeEventArgs e) => _repeat = (e.Value as string) switch
	{
		"on" => _repeat with { EndsOn = (_date ?? DateOnly.FromDateTime(Time.GetLocalNow().Date)).AddMonths(3), EndsAfter = null },
		"after" => _repeat with { EndsOn = null, EndsAfter = 10 },
		_ => _repeat with { EndsOn = null, EndsAfter = null }
	};

	private void AddPerson(ChangeEventArgs e)
	{
		// Unparsable ids and people already in the list are ignored.
		if (int.TryParse(e.Value as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out var userId) && !_people.Contains(userId))
		{
			_people.Add(userId);
		}
	}

	/// <summary>Check the form and hand the change to the caller.</summary>
	private async Task SaveAsync()
	{
		_error = null;
		if (Type is not { } type)
		{
			_error = T["Vælg en opgavetype."];
			return;
		}

		if (type.IsDatesRequired && _date is null)
		{
			_error = T["Opgavens type kræver en dato."];
			return;
		}

		// Fields of kind "other" are never checked as required.
		if (type.Fields.FirstOrDefault(it => it.IsRequired && it.Kind != "other" && string.IsNullOrWhiteSpace(_fields.GetValueOrDefault(it.SystemName))) is { } missing)
		{
			_error = T.Format("{0} skal udfyldes.", missing.Name);
			return;
		}

		// All-day and floating tasks start at midnight of the local day, and a task with no date
		// has no start.
		var start = _date is { } day ? LocalDay.At(day, _allDay || _floating ? TimeSpan.Zero : _time.ToTimeSpan()) : (DateTimeOffset?)null;
		// A timed task ends after its duration, so 09:00 plus 90 gives 10:30. An all-day task ends
		// at 23:59:59 of its day, and a floating task has no end.
		DateTimeOffset? end = start is { } at && !_allDay && !_floating ? at.AddMinutes(_minutes)
			: _allDay && start is { } local ? local.AddDays(1).AddSeconds(-1) : null;
		var assigneeType = type.AssigneeTypeId ?? 0;
		var before = Task;
		// Scheduling counts as changed for a new task, when day, all-day or floating differ, or
		// for a timed task whose start time or duration differs. If the old task has no end, its
		// duration is taken as _minutes, so only the time is compared.
		var schedulingChanged = before is null || before.Day != _date || before.IsAllDay != _allDay || before.IsFloating != _floating ||
			(before.IsTimed && start is not null &&
			 (TimeOnly.FromDateTime(before.From!.Value.LocalDateTime) != _time ||
			  (before.To is { } finish ? (int)(finish - before.From!.Value).TotalMinutes : _minutes) != _minutes));
		// A null member means the value did not change. A new task gets every value set, apart
		// from empty text, priority 0 and a "none" repeat. Title is compared untrimmed but sent
		// trimmed. A new task without a date sends no schedule.
		var change = new TaskChange
		{
			TypeId = type.Id,
			Title = before is null || before.Title != _title ? _title.Trim() : null,
			Headline = before?.Headline != _headline && !(before is null && string.IsNullOrWhiteSpace(_headline)) ? _headline ?? "" : null,
			Description = (before?.Description ?? "") != (_description ?? "") && !(before is null && string.IsNullOrWhiteSpace(_description)) ? _description ?? "" : null,
			SetSchedule = schedulingChanged && (before is not null || start is not null),
			From = start, To = end, IsAllDay = _allDay, IsFloating = _floating,
			PriorityId = before is null ? _priorityId == 0 ? null : _priorityId : (before.PriorityId ?? 0) == _priorityId ? null : _priorityId,
			StateId = before is null ? _stateId : before.StateId == _stateId ? null : _stateId,
			Color = before is null || before.Color != _color ? _color : null,
			Repeat = before is null ? _repeat.Kind == "none" ? null : _repeat : before.Repeat != _repeat ? _repeat : null,
			AddAssignees = _people.Where(userId => before is null || before.Assignees.All(it => it.UserId != userId)).Select(it => new CalendarAssignee(it, assigneeType)).ToList(),
			RemoveAssignees = before?.Assignees.Where(it => !_people.Contains(it.UserId)).ToList() ?? new(),
			// Only fields filled in on a new task, or changed on an existing one.
			Fields = _fields.Where(it => before is null ? !string.IsNullOrWhiteSpace(it.Value) : before.Fields.GetValueOrDefault(it.Key) != it.Value)
				.ToDictionary(it => it.Key, it => it.Value),
			// A task tied to a sales order keeps the order's customer.
			SetCustomer = before?.SalesOrderId is null && before?.CustomerActorId != _customerId,
			CustomerActorId = _customerId, CustomerName = _customerName
		};
		// The caller persists the change; this component stores nothing itself.
		await OnSave.InvokeAsync(change);
	}

	/// <summary>The partner the task is carried out for.</summary>
	private void CustomerPicked(CustomerListItem customer)
	{
		_pickCustomer = false;
		// A customer that exists only on the device cannot be chosen; an error is shown and the
		// current customer is kept.
		if (customer.IsOnDevice)
		{
			_error = T["Kunden er ikke i Sapera endnu - den kan vælges, når kassen har sendt den."];
			return;
		}

		(_customerId, _customerName) = (customer.Id, customer.Name);
	}

	/// <summary>Attach a picture pasted into the description to the task itself.</summary>
	private async Task PastedImageAsync(string fileName, byte[] picture)
	{
		// A pasted image is attached only to a task with a server id while online; otherwise it
		// stays in the description alone. The content type is always sent as image/jpeg.
		if (Task is not { Id: > 0 } created || created.LocalId is not null || !Access.IsOnline)
		{
			return;
		}

		try
		{
			using var stream = new MemoryStream(picture);
			await Board.AttachAsync(created.Id, stream, fileName, "image/jpeg");
			_attachments = await Board.AttachmentsAsync(created.Id);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = T.Format("Billedet er i beskrivelsen, men kom ikke på opgaven som vedhæftning: {0}", ex.Message);
		}
	}

	private void ClearCustomer() => (_customerId, _customerName) = (null, null);

	/// <summary>Link the task to a sales order.</summary>
	private async Task LinkOrderAsync(TaskItem task, SalesOrderListItem order)
	{
		_pickOrder = false;
		_linking = true;
		_error = null;
		try
		{
			await Board.LinkSalesOrderAsync(task, order.Id);
			// OnChanged tells the caller the link changed so it can load the task again.
			await OnChanged.InvokeAsync();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// An OfflineException gets its own message; other errors go through Errors.Report.
			_error = ex is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex);
		}
		finally
		{
			_linking = false;
		}
	}

	/// <summary>
	/// The name comes from People first, then from NameOf, then falls back to a generic label with
	/// the id.
	/// </summary>
	private string Name(int userId) => People.FirstOrDefault(it => it.UserId == userId)?.Name ??
		NameOf?.Invoke(userId) ?? T.Format("Bruger {0}", userId);

	/// <summary>
	/// Takes the first letter of the first two words, so "anna maria berg" gives "AM".
	/// </summary>
	private static string Initials(string name) => string.Concat(name.Split(' ', StringSplitOptions.RemoveEmptyEntries).Take(2)
		.Select(it => char.ToUpperInvariant(it[0])));

	private static string DayName(DayOfWeek day) => CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(day);

	/// <summary>
	/// 90 gives "1:30" and 5 gives "0:05".
	/// </summary>
	private static string Hours(int minutes) => $"{minutes / 60}:{minutes % 60:00}";

	/// <summary>The start of the given day.</summary>
	private static DateTimeOffset Start(DateOnly date) => LocalDay.Start(date);

	/// <summary>
	/// Expects the yyyy-MM-dd form that HTML date inputs send; anything else gives null.
	/// </summary>
	private static DateOnly? ParseDate(object? value) => DateOnly.TryParseExact(value as string, "yyyy-MM-dd", CultureInfo.InvariantCulture,
		DateTimeStyles.None, out var date) ? date : null;

	/// <summary>
	/// Accepts times with or without seconds and returns the fallback for anything else.
	/// </summary>
	private static TimeOnly ParseTime(object? value, TimeOnly fallback) => TimeOnly.TryParseExact(value as string, new[] { "HH:mm", "HH:mm:ss" }, CultureInfo.InvariantCulture,
		DateTimeStyles.None, out var time) ? time : fallback;

	/// <summary>The HTML description as plain text, with a line break where a line or block ends.</summary>
	public static string PlainText(string? html)
	{
		if (string.IsNullOrWhiteSpace(html))
		{
			return "";
		}

		// Closing p, div and li tags and br tags become line breaks, the remaining tags are
		// stripped, and then entities are decoded. "<p>a&amp;b</p><p>c</p>" becomes "a&b\nc".
		// Because decoding comes last, an encoded "&lt;b&gt;" ends up as literal "<b>".
		return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, "<(br|/p|/div|/li)[^>]*>", "\n", RegexOptions.IgnoreCase), "<[^>]+>", "")).Trim();
	}
}
