using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Scheduling.Web.ServiceClients;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// <see cref="OrderTasksTab"/>'s code-behind: the tasks registered on a sales order, which
/// can be added, edited, completed and deleted.
/// </summary>
public partial class OrderTasksTab : ComponentBase
{
    /// <summary>A new task being filled in.</summary>
    private sealed class NewTaskForm
    {
        public int TypeId { get; set; }
        public string Title { get; set; } = "";
        public DateTime Date { get; set; }
        public TimeOnly From { get; set; }
        public int Minutes { get; set; }
        public bool ToMe { get; set; }
    }

    /// <summary>
    /// The task being edited: its title, dates, state and assignee.
    /// </summary>
    private sealed class TaskEdit(OrderTask item)
    {
        /// <summary>The task being edited.</summary>
        public int TaskId { get; } = item.TaskId;

        public string Title { get; set; } = item.Title;

        /// <summary>The start day, null when the task has none.</summary>
        public DateTime? Date { get; set; } = item.Start?.ToLocalTime().Date;

        /// <summary>The start time; null for a floating task.</summary>
        public TimeOnly? From { get; set; } = item.IsFloating ? null : item.Start?.ToLocalTime().TimeOfDay is { } f ? TimeOnly.FromTimeSpan(f) : null;

        /// <summary>The end time; null for a floating task.</summary>
        public TimeOnly? To { get; set; } = item.IsFloating ? null : item.End?.ToLocalTime().TimeOfDay is { } t ? TimeOnly.FromTimeSpan(t) : null;

        public int StateId { get; set; } = item.StateId;

        /// <summary>The chosen assignee, null for nobody.</summary>
        public int? AssigneeUserId { get; set; } = item.AssigneeUserId;

        public string AssigneeQuery { get; set; } = item.Assignee ?? "";

        /// <summary>The start and end being sent, in local time, from the date and time editors.</summary>
        public (DateTimeOffset? Start, DateTimeOffset? End) Span()
        {
            if (Date is not { } day) return (null, null);
            // Without a start time the task starts at midnight of the chosen day and has no end.
            if (From is not { } from) return (new DateTimeOffset(day), null);
            DateTimeOffset start = new(day + from.ToTimeSpan());

            // An end after the start is kept; otherwise the task lasts an hour.
            DateTimeOffset end = To is { } to && to > from ? new DateTimeOffset(day + to.ToTimeSpan()) : start.AddHours(1);
            return (start, end);
        }
    }

    /// <summary>
    /// Dates are written in Danish form, e.g. 05-03-2025, whatever the device culture is.
    /// </summary>
    private static readonly System.Globalization.CultureInfo Danish = System.Globalization.CultureInfo.GetCultureInfo("da-DK");

    /// <summary>
    /// This is filled in OnInitialized, because the captions need the injected texts.
    /// </summary>
    private IReadOnlyList<GridColumn<OrderTask>> _columns = [];

    // The table's columns, when the tasks are shown as a table.
    protected override void OnInitialized() => _columns =
    [
        new GridColumn<OrderTask> { Key = "Title", Caption = T["Titel"], Text = it => it.Title },
        new GridColumn<OrderTask> { Key = "StartDate", Caption = T["Tidspunkt"], Filter = GridFilterKind.DateRange, Text = When, Date = it => it.Start },
        new GridColumn<OrderTask> { Key = "TaskType", Caption = T["Type"], Filter = GridFilterKind.Options, Text = it => it.TypeName ?? "" },
        new GridColumn<OrderTask> { Key = "State", Caption = T["Status"], Filter = GridFilterKind.Options, Text = it => it.StateName ?? "" },
        new GridColumn<OrderTask> { Key = "AssigneeUser", Caption = T["Tildelt"], Filter = GridFilterKind.Options, Text = it => it.Assignee ?? "" },
        new GridColumn<OrderTask> { Key = "IsMain", Caption = T["Hovedopgave"], Filter = GridFilterKind.YesNo, Text = it => it.IsMain ? T["Ja"] : T["Nej"], Flag = it => it.IsMain, InitiallyHidden = true },
        new GridColumn<OrderTask> { Key = "CompletedAt", Caption = T["Udført"], Filter = GridFilterKind.DateRange, Text = it => it.CompletedAt?.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish) ?? "", Date = it => it.CompletedAt, InitiallyHidden = true },
    ];

    /// <summary>
    /// Show the tasks as a table instead of one row each.
    /// </summary>
    [Parameter]
    public bool AsTable { get; set; }

    [Inject] private TimeProvider Time { get; set; } = default!;
    [Inject] private RegisterAccess Access { get; set; } = default!;
    [Inject] private OrderEditing Editing { get; set; } = default!;
    [Inject] private SalesOrderTasks Tasks { get; set; } = default!;
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;

    /// <summary>The sales order whose tasks are listed.</summary>
    [Parameter, EditorRequired] public int SalesOrderId { get; set; }

    /// <summary>Whether the order is discarded: its tasks are then only shown.</summary>
    [Parameter] public bool IsDiscarded { get; set; }

    /// <summary>Raised after a task was added, changed, completed or deleted.</summary>
    [Parameter] public EventCallback OnChanged { get; set; }

    private IReadOnlyList<CalendarTaskType> _types = [];

    /// <summary>The row picked in the table, shown in full below it.</summary>
    private int? _selectedKey;

    private IReadOnlyList<OrderTask>? _items;
    private NewTaskForm? _new;
    private TaskEdit? _edit;
    /// <summary>
    /// The task whose delete is waiting for a yes. Only one task at a time can be asking.
    /// </summary>
    private int? _confirmDelete;
    private bool _busy;
    private string? _error, _message;

    private IReadOnlyList<OrderUser> _userHits = [];

    /// <summary>The order whose tasks are loaded: they are fetched again when it changes.</summary>
    private int? _loadedFor;

    /// <inheritdoc />
    protected override async Task OnParametersSetAsync()
    {
        // Parameters are set again on every parent render. The reload only runs when the order
        // changes, so an open form survives an unrelated re-render.
        if (_loadedFor == SalesOrderId) return;
        _loadedFor = SalesOrderId;
        _items = null;
        _new = null;
        _edit = null;
        _confirmDelete = null;
        _error = _message = null;

        // This is not reported to the order. Loading the list is not a change, and the list is
        // fetched directly below.
        await RunAsync(async () =>
        {
            _types = await Tasks.TypesAsync();
            _items = await Tasks.ListAsync(SalesOrderId);
        }, notify: false);
        // When loading fails, the error is shown over an empty list instead of a loading text that
        // never ends.
        _items ??= [];
    }

    /// <summary>Open the NEW TASK dialog.</summary>
    private void NewTask()
    {
        // The add button is disabled while no types are loaded, so the list is not empty here.
        CalendarTaskType type = _types[0];
        DateTimeOffset now = Time.GetLocalNow();
        _new = new NewTaskForm
        {
            TypeId = type.Id,
            Date = now.Date,
            From = new TimeOnly(now.Hour, 0).AddHours(1),

            // The type's expected duration, or an hour.
            Minutes = type.ExpectedMinutes ?? 60,

            // A task meant for one of the staff is that person's by default.
            ToMe = type.AssigneeTypeId is not null,
        };
    }

    /// <summary>A task's time: the day and its span, or only the day for a floating task or one without an end.</summary>
    private static string When(OrderTask item)
    {
        if (item.Start is not { } start) return "";
        return item.IsFloating || item.End is not { } end
            ? start.ToLocalTime().ToString("dd-MM-yyyy", Danish)
            : $"{start.ToLocalTime():dd-MM-yyyy HH:mm}–{end.ToLocalTime():HH:mm}";
    }

    /// <summary>Pick a task type: the minutes the type expects, staff for one meant for staff.</summary>
    private void TypeChosen(NewTaskForm form, object? value)
    {
        if (!int.TryParse(value?.ToString(), out int id)) return;
        if (_types.FirstOrDefault(it => it.Id == id) is not { } type) return;
        form.TypeId = type.Id;
        // A type without an expected duration keeps the minutes already entered.
        form.Minutes = type.ExpectedMinutes ?? form.Minutes;
        // Switching to a type not meant for staff clears the flag. Switching back never sets it
        // again, so an earlier "no" stays.
        form.ToMe = form.ToMe && type.AssigneeTypeId is not null;
    }

    private async Task AddAsync()
    {
        if (_new is not { } form || _types.FirstOrDefault(it => it.Id == form.TypeId) is not { } type) return;
        await RunAsync(async () =>
        {
            // The date and time make one local moment. The offset comes from the local zone for
            // that date, not from the current moment.
            DateTimeOffset start = new(form.Date.Date + form.From.ToTimeSpan());
            await Tasks.AddAsync(SalesOrderId, type, new NewCalendarTask(
                type.Id,
                form.Title,
                null,
                start,
                Math.Max(form.Minutes, 0),
                IsFloating: false,
                UserId: form.ToMe ? Access.UserId ?? 0 : 0));
            _new = null;
            _message = T.Format("{0} er lagt på ordren.", form.Title.Trim());
        });
    }

    /// <summary>Open a task for editing, with the list of users cleared for a new search.</summary>
    private void Edit(OrderTask item)
    {
        _userHits = [];
        _edit = new TaskEdit(item);
    }

    /// <summary>The users whose name matches what is typed, from the second letter on.</summary>
    private async Task SearchUsersAsync(TaskEdit edit, object? value)
    {
        edit.AssigneeQuery = value?.ToString() ?? "";
        // Clearing the field removes the assignee. Typing without picking a hit keeps the previous
        // assignee id, even though the text no longer names that person.
        if (string.IsNullOrWhiteSpace(edit.AssigneeQuery))
        {
            // Cleared: the task is assigned to nobody.
            edit.AssigneeUserId = null;
            _userHits = [];
        }
        else if (edit.AssigneeQuery.Trim().Length >= 2)
        {
            // At most eight names are offered.
            _userHits = (await Editing.UsersAsync(edit.AssigneeQuery.Trim())).Take(8).ToList();
        }
    }

    /// <summary>Send the edited task back to Sapera: only the parts the staff can have changed.</summary>
    private async Task SaveAsync(OrderTask item)
    {
        if (_edit is not { } edit) return;
        await RunAsync(async () =>
        {
            var (start, end) = edit.Span();
            await Tasks.UpdateAsync(SalesOrderId, item, edit.Title, start, end, edit.StateId, edit.AssigneeUserId);
            _edit = null;
        });
    }

    /// <summary>Complete a task in the type's final state, where it has one.</summary>
    private Task CompleteAsync(OrderTask item) => RunAsync(() => Tasks.CompleteAsync([item.TaskId]));

    /// <summary>Whether the task's type can be finished: only one with a state of that kind.</summary>
    private bool CanComplete(OrderTask item)
        => _types.FirstOrDefault(it => it.Id == item.TypeId) is { } type
           && type.States.Any(it => it.Kind == TaskStateKind.Done);

    private async Task DeleteAsync(OrderTask item)
    {
        await RunAsync(async () =>
        {
            // Cleared before the call, so the confirm buttons close even when the delete fails.
            _confirmDelete = null;
            // The service's reply is shown as the message.
            _message = await Tasks.DeleteAsync(SalesOrderId, item.TaskId);
        });
    }

    /// <summary>Runs a service call: failures are shown, and a change reloads the list and tells the order.</summary>
    private async Task RunAsync(Func<Task> action, bool notify = true)
    {
        // _busy disables the action buttons until the call and the reload are done, which keeps a
        // second click from sending twice.
        _busy = true;
        // A new attempt clears the last error. Messages stay until replaced.
        _error = null;
        try
        {
            await action();
            // The list is fetched again after a change, and the parent is told only once that
            // fetch has succeeded. A failure in either is shown as the error.
            if (notify)
            {
                _items = await Tasks.ListAsync(SalesOrderId);
                await OnChanged.InvokeAsync();
            }
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _error = Errors.Report(ex);
        }
        finally
        {
            _busy = false;
        }
    }
}
