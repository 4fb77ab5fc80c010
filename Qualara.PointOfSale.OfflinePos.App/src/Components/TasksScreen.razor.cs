/*
 * Builds the task screen by hand as a render tree, with three parts: a head with scope tabs,
 * search, a done-tasks switch, a list/table switch, refresh and new; a quick-add line whose
 * written or dictated text is parsed into chips and then into a task; and a body that shows either
 * a grouped list or a data grid, next to an editor card for the open or new task. Start-up shows
 * Board's cached list first, and LoadAsync then replaces it with a fetched one. Every create,
 * edit, toggle and undo goes through Board and then AfterChangeAsync, which runs the journal
 * runner when online and reloads. The Runner.Applied subscription taken in OnInitializedAsync and
 * dropped in Dispose also triggers a reload. The view mode and type filter are kept in Cache under
 * the "ui" area.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.Scheduling.Web.ServiceClients;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The day's tasks.</summary>
public class TasksScreen : ComponentBase, IDisposable
{
	/// <summary>
	/// Board supplies the cached and fetched lists and receives creates, edits and toggles; Runner
	/// sends pending work and raises Applied. Calendar supplies people, names and deletion.
	/// </summary>
	[Inject] private SaperaListStates ListStates { get; set; } = null!;
	[Inject] private OrderEditing Editing { get; set; } = null!;
	[Inject] private LocalCache Cache { get; set; } = null!;
	[Inject] private TaskQuickAdd QuickAdd { get; set; } = null!;
	[Inject] private TimeProvider Time { get; set; } = null!;
	[Inject] private IDictation Dictation { get; set; } = null!;
	[Inject] private JournalRunner Runner { get; set; } = null!;
	[Inject] private RegisterAccess Access { get; set; } = null!;
	[Inject] private TaskCalendar Calendar { get; set; } = null!;
	[Inject] private TaskBoard Board { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// The keys are passed unchanged to Board.Cached and Board.ListAsync, and only the labels go
	/// through T. The "mine" key also decides the default assignee in QuickAddAsync.
	/// </summary>
	private static readonly (string Scope, string Label)[] Scopes =
		[("mine", "Mine"), ("created", "Oprettet af mig"), ("unassigned", "Ikke tildelt"), ("all", "Alle")];

	/// <summary>
	/// Must equal one of the Scopes keys, or no tab is drawn as selected.
	/// </summary>
	private string _scope = "mine";
	/// <summary>
	/// The quick-add text; Parsed re-reads it on each render, so the chips follow every keystroke.
	/// </summary>
	private string _quick = "";
	/// <summary>
	/// Rebuilt by TaskColumns whenever types, people or users change, because each column's option
	/// list is computed once from them.
	/// </summary>
	private IReadOnlyList<GridColumn<TaskItem>> _columns = [];
	private IReadOnlyList<GridQuickFilter> _shared = [];
	private IReadOnlyList<OrderUser> _allUsers = [];
	private bool _withDone;
	private string? _search;
	/// <summary>
	/// Serves both as the grid's name and as the key under which LoadQuickFiltersAsync reads stored
	/// list states.
	/// </summary>
	private const string TaskList = "SaleOrderTaskList_ManyOrders";
	/// <summary>
	/// Read once in OnInitializedAsync and written by SetTable and SetTypeFilter, in the "ui" area
	/// of Cache.
	/// </summary>
	private const string ViewKey = "tasks.view";
	private const string TypeKey = "tasks.type";
	private bool _table;
	private int? _typeFilter;
	/// <summary>
	/// Non-null only while DictateAsync is listening. It drives the button's look and is also the
	/// handle that a second tap cancels.
	/// </summary>
	private CancellationTokenSource? _dictating;
	private IReadOnlyList<TaskTypeInfo> _types = [];
	private int? _quickTypeId;
	private IReadOnlyList<CalendarPerson> _people = [];
	/// <summary>
	/// Names of assignees not among _people. Entries are only added, by LoadOtherNamesAsync, so an
	/// id already present is not asked for again.
	/// </summary>
	private readonly Dictionary<int, string> _otherNames = [];
	/// <summary>
	/// Null until a list is available, which renders the loading text. The cached list set in
	/// OnInitializedAsync can fill it before the first fetch finishes.
	/// </summary>
	private IReadOnlyList<TaskItem>? _tasks;
	/// <summary>
	/// The time ListAsync reports for the list; together with an offline Access, it drives the hint
	/// that the list may be stale.
	/// </summary>
	private DateTimeOffset? _fetchedAt;
	/// <summary>
	/// NewTask, Open and Close keep _open and _new from both being set. _open null with _new true
	/// means the card creates a task.
	/// </summary>
	private TaskItem? _open;
	private bool _new;
	/// <summary>
	/// The last task completed by ToggleAsync and the state id recorded with it, which UndoAsync
	/// writes back.
	/// </summary>
	private TaskItem? _undo;
	private int? _undoState;
	private string? _error;
	/// <summary>
	/// True while LoadAsync runs; it disables the refresh button.
	/// </summary>
	private bool _busy;
	[Parameter] public EventCallback<int> OnOpenOrder { get; set; }
	[Parameter] public EventCallback<int> OnOpenQuote { get; set; }
	/// <summary>
	/// CreateOnOpen opens an empty card at start, and InitialId opens a given task. ForQuoteId is
	/// copied onto tasks created from the card in SaveAsync.
	/// </summary>
	[Parameter] public bool CreateOnOpen { get; set; }
	[Parameter] public int? InitialId { get; set; }
	[Parameter] public int? ForQuoteId { get; set; }

	/// <summary>
	/// Sequence numbers are fixed per source position and are not advanced at run time, so the
	/// renderer can match frames between renders. Numbers inside loops repeat for each item on
	/// purpose.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "section");
		builder.AddAttribute(1, "class", "pos-page tasks-page");

		// The head: scopes, search, done ones, list or table, refresh and new.
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-page-head tasks-head");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, T["Opgaver"]);
		builder.CloseElement();
		builder.OpenElement(7, "div");
		builder.AddAttribute(8, "class", "cal-tabs");
		// foreach gives each iteration its own scope variable, so each button's lambda calls
		// ScopeAsync with its own key.
		foreach (var (scope, label) in Scopes)
		{
			builder.OpenElement(9, "button");
			builder.AddAttribute(10, "class", _scope == scope ? "cal-tab-on" : "");
			builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ScopeAsync(scope)));
			builder.AddContent(12, T[label]);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.OpenElement(14, "form");
		builder.AddAttribute(15, "class", "pos-line-edit");
		// Submitting the search form reloads with whatever _search holds when the submit arrives.
		builder.AddAttribute(16, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, LoadAsync));
		builder.OpenElement(17, "input");
		builder.AddAttribute(18, "class", "pos-field pos-search-input");
		builder.AddAttribute(19, "data-hotkey", "Alt+S");
		builder.AddAttribute(20, "data-scan", "field");
		builder.AddAttribute(21, "placeholder", T["Søg i opgaver …"]);
		builder.AddAttribute(22, "autocomplete", "off");
		builder.AddAttribute(23, "value", BindConverter.FormatValue(_search));
		// The binder writes _search only when the field's value is committed (onchange), so typing
		// alone starts no load.
		builder.AddAttribute(24, "onchange", EventCallback.Factory.CreateBinder(this, (string? value) => _search = value, _search));
		// Tells the renderer that the browser itself updates "value", so a re-render does not
		// overwrite the user's edits.
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.OpenElement(26, "label");
		builder.AddAttribute(27, "class", "cal-check");
		builder.OpenElement(28, "input");
		builder.AddAttribute(29, "type", "checkbox");
		builder.AddAttribute(30, "checked", _withDone);
		// WithDoneAsync reads the new checked state from the event's value.
		builder.AddAttribute(31, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, WithDoneAsync));
		builder.CloseElement();
		builder.AddContent(32, " ");
		builder.AddContent(33, T["Vis udførte"]);
		builder.CloseElement();
		builder.OpenElement(35, "div");
		builder.AddAttribute(36, "class", "task-segments tasks-view");
		builder.OpenElement(37, "button");
		builder.AddAttribute(38, "class", _table ? "" : "task-segment-on");
		builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetTable(false)));
		builder.AddContent(40, T["Liste"]);
		builder.CloseElement();
		builder.OpenElement(42, "button");
		builder.AddAttribute(43, "class", _table ? "task-segment-on" : "");
		builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetTable(true)));
		builder.AddContent(45, T["Tabel"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.OpenElement(47, "button");
		builder.AddAttribute(48, "class", "pos-secondary pos-icon-button");
		builder.AddAttribute(49, "title", T["Opdatér"]);
		builder.AddAttribute(50, "data-hotkey", "F5");
		builder.AddAttribute(51, "disabled", _busy);
		builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
		builder.OpenComponent<Icon>(53);
		builder.AddComponentParameter(54, "Name", "refresh");
		builder.AddComponentParameter(55, "Size", 20);
		builder.CloseComponent();
		builder.CloseElement();
		builder.OpenElement(57, "button");
		builder.AddAttribute(58, "class", "pos-primary pos-icon-button pos-create");
		builder.AddAttribute(59, "data-hotkey", "Alt+N F1");
		builder.AddAttribute(60, "title", T["Ny opgave"]);
		builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NewTask));
		builder.OpenComponent<Icon>(62);
		builder.AddComponentParameter(63, "Name", "plus");
		builder.AddComponentParameter(64, "Size", 26);
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();

		// The quick add: written or dictated, with the type to use.
		builder.OpenElement(66, "form");
		builder.AddAttribute(67, "class", "tasks-quick");
		builder.AddAttribute(68, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, QuickAddAsync));
		builder.OpenElement(69, "span");
		builder.AddAttribute(70, "class", "tasks-quick-plus");
		builder.OpenComponent<Icon>(71);
		builder.AddComponentParameter(72, "Name", "plus");
		builder.AddComponentParameter(73, "Size", 20);
		builder.CloseComponent();
		builder.CloseElement();
		builder.OpenElement(75, "input");
		builder.AddAttribute(76, "class", "tasks-quick-input");
		builder.AddAttribute(77, "data-scan", "field");
		builder.AddAttribute(78, "placeholder", T["Tilføj opgave — fx «Ring til Nielsen i morgen kl 14 !1 @Anna #Service»"]);
		builder.AddAttribute(79, "autocomplete", "off");
		builder.AddAttribute(80, "value", BindConverter.FormatValue(_quick));
		// Bound to oninput rather than onchange, so each keystroke updates _quick and the parsed
		// chips below.
		builder.AddAttribute(81, "oninput", EventCallback.Factory.CreateBinder(this, (string? value) => _quick = value!, _quick));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		// The dictate button appears only where the device reports dictation. Its extra class and
		// its title switch while _dictating is set.
		if (Dictation.IsAvailable)
		{
			builder.OpenElement(82, "button");
			builder.AddAttribute(83, "type", "button");
			builder.AddAttribute(84, "class", "pos-secondary pos-icon-button tasks-dictate " + (_dictating != null ? "tasks-dictating" : ""));
			builder.AddAttribute(85, "title", _dictating != null ? T["Stop diktat"] : T["Indtal opgave"]);
			builder.AddAttribute(86, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DictateAsync));
			builder.OpenComponent<Icon>(87);
			builder.AddComponentParameter(88, "Name", "mic");
			builder.AddComponentParameter(89, "Size", 20);
			builder.CloseComponent();
			builder.CloseElement();
		}
		builder.OpenElement(90, "select");
		builder.AddAttribute(91, "class", "pos-field tasks-quick-type");
		builder.AddAttribute(92, "title", T["Opgavetype"]);
		// The select shows the current default type. The options carry type ids, which the handler
		// below parses back.
		builder.AddAttribute(93, "value", (object?)_quickTypeId);
		builder.AddAttribute(94, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
		{
			// A value that does not parse as an integer leaves the current choice unchanged
			// instead of clearing it.
			_quickTypeId = int.TryParse(e.Value as string, CultureInfo.InvariantCulture, out var to) ? to : _quickTypeId;
		}));
		foreach (var type in _types)
		{
			builder.OpenElement(95, "option");
			builder.AddAttribute(96, "value", (object)type.Id);
			builder.AddContent(97, type.Name);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.OpenElement(99, "button");
		builder.AddAttribute(100, "type", "submit");
		builder.AddAttribute(101, "class", "pos-primary tasks-quick-add");
		builder.AddContent(102, T["Tilføj"]);
		builder.CloseElement();
		builder.CloseElement();

		// What the parser understood of the written text.
		if (Parsed is { Tokens.Count: > 0 } parsed)
		{
			builder.OpenElement(103, "div");
			builder.AddAttribute(104, "class", "tasks-quick-chips");
			foreach (var token in parsed.Tokens)
			{
				builder.OpenElement(105, "span");
				builder.AddAttribute(106, "class", "tasks-chip tasks-chip-" + token.Kind);
				builder.OpenComponent<Icon>(107);
				builder.AddComponentParameter(108, "Name", ChipIcon(token.Kind));
				builder.AddComponentParameter(109, "Size", 13);
				builder.CloseComponent();
				builder.AddContent(110, token.Meaning);
				builder.CloseElement();
			}
			builder.CloseElement();
		}

		// Shown only after a load has produced a fetch time and Access reports offline. The time
		// appears as day-month hours:minutes, for example 03-02 14:30.
		if (_fetchedAt is { } fetchedAt && !Access.IsOnline)
		{
			builder.OpenElement(111, "p");
			builder.AddAttribute(112, "class", "pos-hint");
			builder.AddContent(113, T.Format("Offline — viser opgaverne som de var {0:dd-MM HH:mm}. Nye og ændrede opgaver sendes, når der er forbindelse.", fetchedAt));
			builder.CloseElement();
		}
		if (_error != null)
		{
			builder.OpenElement(114, "p");
			builder.AddAttribute(115, "class", "pos-error");
			builder.AddContent(116, _error);
			builder.CloseElement();
		}
		// Appears when DeleteAsync was refused because the task has worklogs. Cancel only clears
		// the pending task; confirm repeats the deletion with worklogs included.
		if (_confirmWorklogs is { } worklogsTask)
		{
			builder.OpenElement(117, "div");
			builder.AddAttribute(118, "class", "pos-card-section tasks-delete-worklogs");
			builder.OpenElement(119, "span");
			builder.AddContent(120, T["Opgaven har arbejdstimer. De slettes sammen med opgaven. Vil du slette opgaven?"]);
			builder.CloseElement();
			builder.OpenElement(122, "div");
			builder.AddAttribute(123, "class", "pos-actions");
			builder.OpenElement(124, "button");
			builder.AddAttribute(125, "class", "pos-secondary");
			builder.AddAttribute(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmWorklogs = null; }));
			builder.AddContent(127, T["Annullér"]);
			builder.CloseElement();
			builder.OpenElement(129, "button");
			builder.AddAttribute(130, "class", "pos-danger tasks-delete-worklogs-yes");
			builder.AddAttribute(131, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteAsync(worklogsTask, true)));
			builder.AddContent(132, T["Ja, slet opgaven"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}
		// Appears after ToggleAsync completes a task. The button calls UndoAsync, which restores
		// the recorded state.
		if (_undo is { } undone)
		{
			builder.OpenElement(133, "div");
			builder.AddAttribute(134, "class", "tasks-undo");
			builder.OpenElement(135, "span");
			builder.AddContent(136, T.Format("\"{0}\" er udført.", undone.Title));
			builder.CloseElement();
			builder.OpenElement(138, "button");
			builder.AddAttribute(139, "class", "pos-link");
			builder.AddAttribute(140, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UndoAsync));
			builder.AddContent(141, T["Fortryd"]);
			builder.CloseElement();
			builder.CloseElement();
		}

		// The type filter, only where there is something to choose between.
		if (!_table && _tasks is { Count: > 0 })
		{
			// Computed once here, because TypesInList regroups the whole list on each access.
			var typesInList = TypesInList;
			// The bar needs at least two types in the list, or a filter already set. The second
			// case keeps "all types" reachable when a restored filter matches no type in the list;
			// one type and no filter draws no bar.
			if (typesInList.Count > 1 || _typeFilter != null)
			{
				builder.OpenElement(142, "div");
				builder.AddAttribute(143, "class", "tasks-type-filter");
				builder.OpenElement(144, "button");
				builder.AddAttribute(145, "class", "tasks-type-chip " + (_typeFilter == null ? "tasks-type-chip-on" : ""));
				builder.AddAttribute(146, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetTypeFilter(null)));
				builder.AddContent(147, T["Alle typer"]);
				builder.CloseElement();
				foreach (var (id, name, color) in typesInList)
				{
					builder.OpenElement(148, "button");
					builder.AddAttribute(149, "class", "tasks-type-chip " + (_typeFilter == id ? "tasks-type-chip-on" : ""));
					builder.AddAttribute(150, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetTypeFilter(id)));
					builder.OpenElement(151, "i");
					builder.AddAttribute(152, "style", "background: " + color);
					builder.CloseElement();
					builder.AddContent(153, name);
					builder.CloseElement();
				}
				builder.CloseElement();
			}
		}

		builder.OpenElement(154, "div");
		// The extra class marks the body as having an open card whenever a task is open or a new
		// one is being written.
		builder.AddAttribute(155, "class", "pos-products tasks-body " + (_open != null || _new ? "pos-products-open" : ""));
		builder.OpenElement(156, "div");
		builder.AddAttribute(157, "class", "tasks-list");
		// Four states, in order: nothing loaded, table view, nothing left after the type filter,
		// grouped list. The grid receives the whole list, because the type filter applies only to
		// the list view.
		if (_tasks == null)
		{
			builder.OpenElement(158, "p");
			builder.AddAttribute(159, "class", "pos-muted");
			builder.AddContent(160, T["Henter opgaver …"]);
			builder.CloseElement();
		}
		else if (_table)
		{
			builder.OpenComponent<DataGrid<TaskItem>>(161);
			builder.AddComponentParameter(162, "Name", TaskList);
			builder.AddComponentParameter(163, "Columns", _columns);
			builder.AddComponentParameter(164, "Rows", _tasks);
			builder.AddComponentParameter(165, "SharedQuickFilters", _shared);
			builder.AddComponentParameter(166, "SavesToSapera", true);
			// Same compares by LocalId for queued tasks, so a row still only in the queue is
			// highlighted when it is the open one.
			builder.AddComponentParameter(167, "RowClass", (Func<TaskItem, string>)(it => Same(it, _open) ? "grid-row-on tasks-table-row" : "tasks-table-row"));
			builder.AddComponentParameter(168, "OnRowClick", EventCallback.Factory.Create<TaskItem>(this, Open));
			builder.CloseComponent();
		}
		else if (Visible.Count == 0)
		{
			builder.OpenElement(169, "div");
			builder.AddAttribute(170, "class", "tasks-empty");
			builder.OpenComponent<Icon>(171);
			builder.AddComponentParameter(172, "Name", "check-circle");
			builder.AddComponentParameter(173, "Size", 42);
			builder.CloseComponent();
			builder.OpenElement(175, "p");
			builder.AddContent(176, T["Ingen opgaver her. Skriv en ovenfor for at tilføje."]);
			builder.CloseElement();
			builder.CloseElement();
		}
		else
		{
			// Groups gives a fixed order, done last. Each group takes the tasks whose GroupOf key
			// matches, and empty groups are skipped, so no heading appears without rows.
			foreach (var (group, label, tone) in Groups())
			{
				// Visible builds a fresh filtered list on each access, so each group filters the
				// current list with the type filter applied.
				var inGroup = Visible.Where(it => GroupOf(it) == group).ToList();
				if (inGroup.Count == 0)
					continue;
				builder.OpenElement(177, "div");
				builder.AddAttribute(178, "class", "tasks-group tasks-group-" + tone);
				builder.OpenElement(179, "h3");
				builder.AddContent(180, T[label]);
				builder.AddContent(181, " ");
				builder.OpenElement(182, "small");
				builder.AddContent(183, inGroup.Count);
				builder.CloseElement();
				builder.CloseElement();
				foreach (var task in inGroup)
				{
					// Only in the queue, or with changes not yet sent.
					var waiting = task.LocalId != null || task.Id > 0 && Board.OpenChanges(task.Id).Count > 0;
					// Clicking anywhere on the row opens the task in the card; the check button
					// below stops that click.
					builder.OpenElement(184, "div");
					builder.AddAttribute(185, "class", "tasks-row " + (Same(task, _open) ? "tasks-row-on" : "") + " " + (task.IsDone ? "tasks-row-done" : ""));
					builder.AddAttribute(186, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Open(task)));
					builder.OpenElement(187, "button");
					// The suffix is the priority kind in lower case; a task without one gets the
					// bare prefix.
					builder.AddAttribute(188, "class", "tasks-check tasks-priority-" + task.PriorityKind?.ToString().ToLowerInvariant());
					builder.AddAttribute(189, "title", task.IsDone ? T["Åbn igen"] : T["Udfør"]);
					// A task that exists only in the queue cannot be toggled, because ToggleAsync
					// works on the server task.
					builder.AddAttribute(190, "disabled", task.LocalId != null);
					builder.AddAttribute(191, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleAsync(task)));
					// Without this, a click on the check would also reach the row's handler and
					// open the card.
					builder.AddEventStopPropagationAttribute(192, "onclick", true);
					if (task.IsDone)
					{
						builder.OpenComponent<Icon>(193);
						builder.AddComponentParameter(194, "Name", "check");
						builder.AddComponentParameter(195, "Size", 14);
						builder.CloseComponent();
					}
					builder.CloseElement();
					builder.OpenElement(197, "div");
					builder.AddAttribute(198, "class", "tasks-row-main");
					builder.OpenElement(199, "div");
					builder.AddAttribute(200, "class", "tasks-row-title");
					if (task.Headline != null)
					{
						builder.OpenElement(201, "strong");
						builder.AddContent(202, task.Headline);
						builder.AddContent(203, " · ");
						builder.CloseElement();
					}
					builder.AddContent(204, task.Title);
					builder.CloseElement();
					builder.OpenElement(206, "div");
					builder.AddAttribute(207, "class", "tasks-row-meta");
					if (task.Day is { } day)
					{
						builder.OpenElement(208, "span");
						// A past day counts as overdue only for tasks not done, while today's
						// tasks are marked either way. For example, a done task from yesterday
						// gets neither class.
						builder.AddAttribute(209, "class", "tasks-when " + (day < Today && !task.IsDone ? "tasks-overdue" : day == Today ? "tasks-today" : ""));
						builder.OpenComponent<Icon>(210);
						builder.AddComponentParameter(211, "Name", "calendar");
						builder.AddComponentParameter(212, "Size", 13);
						builder.CloseComponent();
						builder.AddContent(213, When(task));
						builder.CloseElement();
					}
					// Any repeat kind other than "none" shows the repeat icon, with no text.
					if (task.Repeat.Kind != "none")
					{
						builder.OpenElement(214, "span");
						builder.OpenComponent<Icon>(215);
						builder.AddComponentParameter(216, "Name", "refresh");
						builder.AddComponentParameter(217, "Size", 13);
						builder.CloseComponent();
						builder.CloseElement();
					}
					if (task.TypeName != null)
					{
						builder.OpenElement(218, "span");
						builder.AddAttribute(219, "class", "tasks-type");
						builder.OpenElement(220, "i");
						builder.AddAttribute(221, "style", "background: " + task.Color);
						builder.CloseElement();
						builder.AddContent(222, task.TypeName);
						builder.CloseElement();
					}
					if (task.SalesOrder != null)
					{
						builder.OpenElement(223, "span");
						builder.OpenComponent<Icon>(224);
						builder.AddComponentParameter(225, "Name", "file");
						builder.AddComponentParameter(226, "Size", 13);
						builder.CloseComponent();
						builder.AddContent(227, task.SalesOrder);
						builder.CloseElement();
					}
					// Only in-progress states get a chip; other states show nothing here.
					if (task.StateName != null && task.StateKind == TaskStateKind.InProgress)
					{
						builder.OpenComponent<StatusChip>(228);
						builder.AddComponentParameter(229, "Text", task.StateName);
						builder.AddComponentParameter(230, "Tone", "info");
						builder.CloseComponent();
					}
					if (waiting)
					{
						builder.OpenElement(231, "span");
						builder.AddAttribute(232, "class", "mobile-waiting");
						builder.OpenComponent<Icon>(233);
						builder.AddComponentParameter(234, "Name", "clock");
						builder.AddComponentParameter(235, "Size", 13);
						builder.CloseComponent();
						builder.AddContent(236, T["venter"]);
						builder.CloseElement();
					}
					builder.CloseElement();
					builder.CloseElement();
					builder.OpenElement(238, "div");
					builder.AddAttribute(239, "class", "tasks-row-people");
					// Shows at most three assignees, with the full name as a tooltip and the
					// initials as text.
					foreach (var assignee in task.Assignees.Take(3))
					{
						builder.OpenElement(240, "span");
						builder.AddAttribute(241, "class", "task-initials");
						builder.AddAttribute(242, "title", Name(assignee.UserId));
						builder.AddContent(243, Initials(Name(assignee.UserId)));
						builder.CloseElement();
					}
					builder.CloseElement();
					builder.CloseElement();
				}
				builder.CloseElement();
			}
		}
		builder.CloseElement();

		// The card with the open or new task.
		builder.OpenElement(245, "div");
		builder.AddAttribute(246, "class", "pos-product-card");
		// The card's contents exist only while a task is open or a new one is being written.
		// TaskEditor receives _open, which is null for a new task.
		if (_new || _open != null)
		{
			builder.OpenElement(247, "button");
			builder.AddAttribute(248, "class", "pos-link pos-card-close");
			builder.AddAttribute(249, "title", T["Luk"]);
			builder.AddAttribute(250, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
			builder.OpenComponent<Icon>(251);
			builder.AddComponentParameter(252, "Name", "x");
			builder.CloseComponent();
			builder.CloseElement();
			builder.OpenComponent<TaskEditor>(254);
			builder.AddComponentParameter(255, "Task", _open);
			builder.AddComponentParameter(256, "Types", _types);
			builder.AddComponentParameter(257, "People", _people);
			builder.AddComponentParameter(258, "NameOf", (Func<int, string>)Name);
			builder.AddComponentParameter(259, "DefaultTypeId", _quickTypeId);
			// The logged-in user's id, or null when there is no login.
			builder.AddComponentParameter(260, "DefaultUserId", Access.Session.Login?.UserId);
			builder.AddComponentParameter(261, "OnSave", EventCallback.Factory.Create<TaskChange>(this, SaveAsync));
			builder.AddComponentParameter(262, "OnCancel", EventCallback.Factory.Create(this, Close));
			builder.AddComponentParameter(263, "OnDelete", EventCallback.Factory.Create<TaskItem>(this, DeleteAsync));
			builder.AddComponentParameter(264, "OnOpenOrder", EventCallback.Factory.Create<int>(this, OnOpenOrder));
			builder.AddComponentParameter(265, "OnOpenQuote", EventCallback.Factory.Create<int>(this, OnOpenQuote));
			// Changes the editor makes on its own end in a reload of the list.
			builder.AddComponentParameter(266, "OnChanged", EventCallback.Factory.Create(this, LoadAsync));
			builder.CloseComponent();
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>The current filters, applied here locally.</summary>
	private IReadOnlyList<TaskItem> Visible => (_tasks ?? [])
		.Where(it => _typeFilter == null || it.TypeId == _typeFilter)
		.ToList();

	/// <summary>Each type that occurs in the list.</summary>
	private IReadOnlyList<(int Id, string Name, string Color)> TypesInList => (_tasks ?? [])
		.Where(it => it.TypeId != null)
		.GroupBy(it => it.TypeId!.Value)
		.Select(it => (it.Key, it.First().TypeName ?? "", it.First().Color))
		.OrderBy(it => it.Item2, StringComparer.CurrentCultureIgnoreCase)
		.ToList();

	/// <summary>The list or the table, kept between visits.</summary>
	private void SetTable(bool table)
	{
		// Stored as "table" or "list". OnInitializedAsync treats any value other than "table" as
		// the list.
		_table = table;
		Cache.Put("ui", ViewKey, table ? "table" : "list");
	}

	/// <summary>The type filter, kept between visits.</summary>
	private void SetTypeFilter(int? typeId)
	{
		_typeFilter = typeId;
		// Clearing the filter stores an empty string, which int.TryParse rejects at start, so it
		// reads back as no filter.
		Cache.Put("ui", TypeKey, typeId?.ToString(CultureInfo.InvariantCulture) ?? "");
	}

	/// <summary>The table's columns.</summary>
	private IReadOnlyList<GridColumn<TaskItem>> TaskColumns() =>
	[
		new() { Key = "Title", Caption = T["Titel"], Text = (Func<TaskItem, string>)(it => it.Headline != null ? it.Headline + " · " + it.Title : it.Title) },
		new() { Key = "TaskType", Caption = T["Opgavetype"], Filter = GridFilterKind.Options, Text = it => it.TypeName ?? "", Options = Known(_types.Select(it => it.Name)) },
		new() { Key = "State", Caption = T["Status"], Filter = GridFilterKind.Options, Text = it => it.StateName ?? "", Options = Known(_types.SelectMany(type => type.States).Select(it => it.Name)),
			// The coloured dot beside the text.
			Status = it => new StatusMark(it.IsDone ? "done" : it.StateKind == TaskStateKind.InProgress ? "info" : "neutral") },
		new() { Key = "Priority", Caption = T["Prioritet"], Filter = GridFilterKind.Options, Text = it => it.PriorityName ?? "", Options = Known(_types.SelectMany(it => it.Priorities).Select(it => it.Name)) },
		new() { Key = "StartDate", Caption = T["Start"], Filter = GridFilterKind.DateRange,
			Text = it => it.From?.LocalDateTime.ToString(it.IsTimed ? "dd-MM-yyyy HH:mm" : "dd-MM-yyyy", CultureInfo.InvariantCulture) ?? "",
			Date = it => it.From },
		new() { Key = "EndDate", Caption = T["Slut"], Filter = GridFilterKind.DateRange, InitiallyHidden = true,
			Text = it => it.To?.LocalDateTime.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) ?? "",
			Date = it => it.To },
		new() { Key = "AssigneeUser", Caption = T["Tildelt"], Filter = GridFilterKind.Options, Text = it => string.Join(", ", it.Assignees.Select(assignee => Name(assignee.UserId))), Options = Known(_people.Select(it => it.Name)) },
		new() { Key = "SaleOrderIdentifier", Caption = T["Salgsordre"], Text = it => it.SalesOrder ?? "" },
		new() { Key = "CustomerName", Caption = T["Kunde"], Text = it => it.Customer ?? "" },
		new() { Key = "QuoteIdentifier", Caption = T["Tilbud"], InitiallyHidden = true, Text = it => it.Quote ?? "" },
		new() { Key = "CreatedAt", Caption = T["Oprettet"], Filter = GridFilterKind.DateRange, InitiallyHidden = true,
			Text = it => it.CreatedAt?.LocalDateTime.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) ?? "",
			Date = it => it.CreatedAt },
		new() { Key = "CreatedBy", Caption = T["Oprettet af"], Filter = GridFilterKind.Options, InitiallyHidden = true,
			Text = it => it.CreatedBy > 0 ? Name(it.CreatedBy) : "",
			Options = Known(_allUsers.Select(it => it.Name)) },
	];

	/// <summary>The distinct, present names of a column's options.</summary>
	private static IReadOnlyList<string>? Known(IEnumerable<string> names)
	{
		// Drops null and empty names, then duplicates; for example ["A", "", "A"] gives ["A"].
		var known = names.Where(it => !string.IsNullOrEmpty(it)).Distinct().ToList();
		// Returns null rather than an empty list when no name is left.
		return known.Count > 0 ? known : null;
	}

	/// <summary>
	/// The local date from the injected TimeProvider. Grouping, overdue marks and When all compare
	/// against it.
	/// </summary>
	private DateOnly Today => DateOnly.FromDateTime(Time.GetLocalNow().Date);

	/// <summary>What the quick add understands of the written text.</summary>
	private QuickTask? Parsed => string.IsNullOrWhiteSpace(_quick)
		? null
		: QuickAdd.Parse(_quick, Time.GetLocalNow().DateTime,
			_people.Select(it => new QuickPerson(it.UserId, it.Name)).ToList(),
			_types.Select(it => new QuickType(it.Id, it.Name)).ToList());

	protected override async Task OnInitializedAsync()
	{
		// The saved view and type filter are restored before anything renders.
		_table = Cache.Get("ui", ViewKey)?.Payload == "table";
		// A missing or unparseable stored value gives no filter.
		_typeFilter = int.TryParse(Cache.Get("ui", TypeKey)?.Payload, NumberStyles.Integer,
			CultureInfo.InvariantCulture, out var typeId) ? typeId : null;
		// The known types and people are available without waiting, so the columns and the quick
		// add work before any fetch.
		_types = Board.KnownTypes();
		_people = Calendar.KnownPeople();
		// Built after types and people because the option lists come from them; RefreshSetupAsync
		// rebuilds the columns later.
		_columns = TaskColumns();
		// Not awaited; the method logs its own failures and re-renders when it finishes.
		_ = LoadQuickFiltersAsync();
		// Subscribed before the first load so no applied change is missed; Dispose removes the
		// handler.
		Runner.Applied += OnApplied;
		// The cached list shows at once; the load below refreshes it.
		_tasks = Board.Cached(_scope, _withDone, _search);
		// Types are awaited here only when none are known locally, so a default quick-add type can
		// be chosen.
		if (_types.Count == 0)
			_types = await Board.TypesAsync();
		// Prefers the first type that has an assignee type, so quick adds can be assigned, and
		// otherwise takes the first type. With no types it stays null and QuickAddAsync can only
		// use a type named in the text.
		_quickTypeId = _types.FirstOrDefault(it => it.AssigneeTypeId != null)?.Id ?? _types.FirstOrDefault()?.Id;
		// Not awaited. It refreshes types, people and users in the background and re-renders
		// through InvokeAsync.
		_ = RefreshSetupAsync();
		if (CreateOnOpen)
			NewTask();
		// The list fetch finishes before a requested task is looked up, so the lookup sees fresh
		// data when online.
		await LoadAsync();
		// A task asked for by id opens straight away; offline it may still be in the cached list.
		if (InitialId is { } id)
		{
			try
			{
				// Looks in the loaded list first, which also works offline, and asks Board for the
				// task only when it is not there. A failure is logged, not shown, and the card
				// simply stays closed.
				_open = _tasks?.FirstOrDefault(it => it.Id == id) ?? await Board.GetAsync(id);
			}
			catch (Exception exception) when (exception is not OutOfMemoryException)
			{
				Errors.Log(exception, nameof(OnInitializedAsync));
			}
		}
	}

	/// <summary>The task types, people and users.</summary>
	private async Task RefreshSetupAsync()
	{
		// The three fetches run one after another. Their results are applied together on the
		// renderer's context below.
		var types = await Board.TypesAsync();
		var people = await Calendar.PeopleAsync();
		var users = await Editing.AllUsersAsync();
		await InvokeAsync(() =>
		{
			_types = types;
			_people = people;
			_allUsers = users;
			_columns = TaskColumns();
			// ??= keeps a type the user already picked; the default is chosen only when none is
			// set.
			_quickTypeId ??= _types.FirstOrDefault(it => it.AssigneeTypeId != null)?.Id ?? _types.FirstOrDefault()?.Id;
			StateHasChanged();
		});
	}

	/// <summary>
	/// Removes the Applied handler so a disposed screen is no longer reloaded.
	/// </summary>
	public void Dispose() => Runner.Applied -= OnApplied;

	/// <summary>Another screen changed a task — show it here too.</summary>
	private void OnApplied() => InvokeAsync(async () =>
	{
		// InvokeAsync runs the reload on the renderer's context, whichever thread raised Applied.
		await LoadAsync();
		StateHasChanged();
	});

	/// <summary>The board — shown at once, then refreshed.</summary>
	private async Task LoadAsync()
	{
		_busy = true;
		// Clears the previous message, so a successful reload removes an old error.
		_error = null;
		try
		{
			var (tasks, fetchedAt) = await Board.ListAsync(_scope, _withDone, _search);
			_tasks = tasks;
			_fetchedAt = fetchedAt;
			// Not awaited; names arrive later and trigger their own re-render.
			_ = LoadOtherNamesAsync();
			// Points the open card at the fresh copy of its task, matched by Same. If the task is
			// no longer listed, the old copy stays open.
			if (_open != null)
				_open = _tasks.FirstOrDefault(it => Same(it, _open)) ?? _open;
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			// Errors.Report turns the failure into the message shown in the error line.
			_error = Errors.Report(exception);
		}
		finally
		{
			_busy = false;
		}
	}

	private Task ScopeAsync(string scope)
	{
		// The cached list for the new scope shows at once, then LoadAsync replaces it.
		_scope = scope;
		_tasks = Board.Cached(_scope, _withDone, _search);
		return LoadAsync();
	}

	private Task WithDoneAsync(ChangeEventArgs e)
	{
		// Only a boolean true counts as checked; any other value switches done tasks off.
		_withDone = e.Value is true;
		_tasks = Board.Cached(_scope, _withDone, _search);
		return LoadAsync();
	}

	/// <summary>Creates a task from what was written.</summary>
	private async Task QuickAddAsync()
	{
		// Parses the current text once more. Nothing happens when no title comes out, for example
		// when the text holds only a date.
		var parsed = Parsed;
		if (parsed?.Title is not { Length: > 0 })
			return;
		var typed = parsed.Type;
		// A type named in the text wins over the dropdown's choice. If neither matches a known
		// type, no task is created and the text stays.
		var type = _types.FirstOrDefault(it => it.Id == typed?.Id)
			?? _types.FirstOrDefault(it => it.Id == _quickTypeId);
		if (type == null)
			return;
		// A date without a time starts at midnight and is marked floating below; with no date, no
		// schedule is set.
		var day = parsed.Date is { } date ? (DateTimeOffset?)At(date, parsed.Time ?? TimeOnly.MinValue) : null;
		// Maps written priority 1 to Low, 2 to Medium and 3 to High on the chosen type. Any other
		// number, or a type lacking that kind, falls back to the type's Medium priority below.
		var priority = parsed.Priority is { } p ? p switch
		{
			1 => type.Priorities.FirstOrDefault(it => it.Kind == TaskPriorityKind.Low),
			2 => type.Priorities.FirstOrDefault(it => it.Kind == TaskPriorityKind.Medium),
			3 => type.Priorities.FirstOrDefault(it => it.Kind == TaskPriorityKind.High),
			_ => null,
		} : null;
		// Without a named person, only the own list assigns the task to the user.
		var who = parsed.Person?.UserId ?? (_scope == "mine" ? Access.Session.Login?.UserId : null);
		// A timed task ends after the type's expected minutes, or 60 without them: 14:00 becomes
		// 14:00–15:00. An untimed one gets no end. The state is the type's first open state, and
		// an assignee is added only when there is a user and the type has an assignee type.
		Board.Create(new TaskChange
		{
			TypeId = type.Id,
			Title = parsed.Title,
			SetSchedule = day != null,
			From = day,
			To = day != null && parsed.Time != null ? day.Value.AddMinutes(type.ExpectedMinutes ?? 60) : null,
			IsFloating = day != null && parsed.Time == null,
			PriorityId = priority?.Id ?? type.Priorities.FirstOrDefault(it => it.Kind == TaskPriorityKind.Medium)?.Id,
			StateId = type.FirstOpen?.Id,
			AddAssignees = who == null || type.AssigneeTypeId == null ? [] : [new CalendarAssignee(who.Value, type.AssigneeTypeId.Value)],
		});
		// Clears the text and keeps the used type as the next default, so repeated adds of one
		// kind need no reselection.
		_quick = "";
		_quickTypeId = type.Id;
		await AfterChangeAsync();
	}

	private void NewTask()
	{
		// Clearing _open first makes SaveAsync take the create branch.
		_open = null;
		_new = true;
	}

	private void Open(TaskItem task)
	{
		_new = false;
		_open = task;
	}

	private void Close()
	{
		_open = null;
		_new = false;
	}

	private async Task SaveAsync(TaskChange change)
	{
		// A task with a server id is edited, and one still only in the queue is edited in its
		// waiting create. With no task open, a new one is created, tied to ForQuoteId when that
		// is set.
		if (_open is { Id: > 0 } task)
			Board.Edit(task, change);
		else if (_open is { LocalId: not null } queued)
			Board.EditQueued(queued, change);
		else if (_open == null)
			Board.Create(ForQuoteId is { } quoteId ? change with { QuoteId = quoteId } : change);
		// The card closes before sending and reloading, so the reload does not reopen the edited
		// task.
		Close();
		await AfterChangeAsync();
	}

	/// <summary>
	/// The card's delete first tries without worklogs, so a task that has them triggers the
	/// confirmation bar.
	/// </summary>
	private Task DeleteAsync(TaskItem task) => DeleteAsync(task, false);

	private async Task DeleteAsync(TaskItem task, bool withWorklogs)
	{
		_error = null;
		try
		{
			// A task with worklogs is kept unless the deletion is confirmed; the second call
			// deletes it with them.
			if (!await Calendar.DeleteAsync(task.Id, withWorklogs))
			{
				// Remembers the task for the confirmation bar. The card stays open, and the bar's
				// confirm button calls the overload with withWorklogs set to true.
				_confirmWorklogs = task;
				return;
			}
			// After a successful delete, the bar is cleared and the card closed before the reload.
			_confirmWorklogs = null;
			Close();
			await LoadAsync();
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_error = Errors.Report(exception);
		}
	}

	/// <summary>The task whose deletion waits for confirming that its worklogs go too.</summary>
	private TaskItem? _confirmWorklogs;

	/// <summary>Off to a completed state, or back to where it was — keeping the way back for the tile.</summary>
	private async Task ToggleAsync(TaskItem task)
	{
		// Null when the task's type is not among the known types; ToggleDone receives it as is.
		var type = _types.FirstOrDefault(it => it.Id == task.TypeId);
		// Read before ToggleDone, so the choice below depends on the state before the toggle.
		var wasDone = task.IsDone;
		// A null result from ToggleDone means no state change was made.
		if (Board.ToggleDone(task, type) == null)
		{
			// The type has no state to put it on — told, since the tile would not move.
			_error = T["Opgavens type har ingen udført-status."];
			return;
		}
		// Only completing arms the undo bar; reopening a done task has nothing to undo.
		(_undo, _undoState) = !wasDone ? (task, task.StateId) : (null, null);
		await AfterChangeAsync();
	}

	/// <summary>Puts the last toggled task back where it was.</summary>
	private async Task UndoAsync()
	{
		// Returns when there is nothing recorded to undo.
		if (_undo is not { } task || _undoState is not { } state)
			return;
		// Only the state id is changed; every other field is left as is.
		Board.Edit(task, new TaskChange { StateId = state });
		_undo = null;
		await AfterChangeAsync();
	}

	/// <summary>Send at once when online; the screen refreshes from what's there either way.</summary>
	private async Task AfterChangeAsync()
	{
		// Offline, nothing is sent here and the reload shows what Board holds locally.
		if (Access.IsOnline)
			try { await Runner.RunAsync(); }
			catch (Exception exception) when (exception is not OutOfMemoryException) { _error = Errors.Report(exception); }
		// Reloads whether or not the send succeeded, so the list matches Board's current contents.
		await LoadAsync();
	}

	/// <summary>The board's groups, in the tile's own words, with the tile's own colour.</summary>
	private static IEnumerable<(string Group, string Label, string Tone)> Groups() =>
	[
		("overdue", Texts.K("Forfaldne"), "overdue"),
		("today", Texts.K("I dag"), "today"),
		("tomorrow", Texts.K("I morgen"), "normal"),
		("week", Texts.K("De næste 7 dage"), "normal"),
		("later", Texts.K("Senere"), "normal"),
		("none", Texts.K("Uden dato"), "normal"),
		("done", Texts.K("Udført"), "done"),
	];

	/// <summary>Where a task falls, as in the tile — done ones below all.</summary>
	private string GroupOf(TaskItem task)
	{
		// Done tasks go to "done" before any date check, so a done task with a past date never
		// counts as overdue.
		if (task.IsDone)
			return "done";
		if (task.Day is not { } day)
			return "none";
		var today = Today;
		// For example, with today the 10th: the 9th is overdue, the 11th tomorrow, the 12th to
		// 17th the next week, and the 18th later.
		if (day < today) return "overdue";
		if (day == today) return "today";
		if (day == today.AddDays(1)) return "tomorrow";
		return day <= today.AddDays(7) ? "week" : "later";
	}

	/// <summary>Weekday and the day, naming today and tomorrow.</summary>
	private string When(TaskItem task)
	{
		// The callers check there is an expected day before they mark the row.
		var day = task.Day!.Value;
		// Today, tomorrow and yesterday are named. Other days use a weekday-and-date pattern in
		// the current culture, with the year added only when it differs from this year, and are
		// then capitalised.
		var name = day == Today ? T["I dag"]
			: day == Today.AddDays(1) ? T["I morgen"]
			: day == Today.AddDays(-1) ? T["I går"]
			: Capitalize(day.ToString(day.Year == Today.Year ? "ddd d. MMM" : "d. MMM yyyy", CultureInfo.CurrentCulture));
		// LocalDateTime is the local wall time.
		return task.IsTimed && task.From is { } from ? name + " " + from.LocalDateTime.ToString("HH':'mm", CultureInfo.InvariantCulture) : name;
	}

	/// <summary>The same task — by its local key while it is only in the queue.</summary>
	private static bool Same(TaskItem task, TaskItem? other) => other != null &&
		(task.LocalId != null ? task.LocalId == other.LocalId : task.Id == other.Id);

	/// <summary>An icon for each kind of word that was written.</summary>
	private static string ChipIcon(string kind) => kind switch
	{
		"date" or "time" => "calendar",
		"priority" => "alert",
		"person" => "user",
		_ => "tag",
	};

	private async Task LoadQuickFiltersAsync()
	{
		try
		{
			// Loads the stored states for this list and turns them into shared quick filters.
			// Relative dates are taken from today's local date, and the columns are those built at
			// the time.
			var stored = await ListStates.ForListAsync(TaskList);
			_shared = stored.ToQuickFilters(_columns, Time.GetLocalNow().Date);
			// Re-renders on the renderer's context, because this runs after an await, outside any
			// event handler.
			await InvokeAsync(StateHasChanged);
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			Errors.Log(exception, nameof(LoadQuickFiltersAsync));
		}
	}

	/// <summary>Someone's name, or "Bruger n" — never a guess.</summary>
	private string Name(int userId) =>
		// The calendar's people first, then names looked up, then the logged-in user.
		_people.FirstOrDefault(it => it.UserId == userId)?.Name
		?? _otherNames.GetValueOrDefault(userId)
		?? (userId == Access.Session.Login?.UserId ? Access.UserName : null) ?? T.Format("Bruger {0}", userId);

	/// <summary>Dictates the task — another tap, or a minute, ends it. Microphone and recogniser are this device's.</summary>
	private async Task DictateAsync()
	{
		// A second tap cancels the running dictation; that call's finally then clears _dictating.
		if (_dictating != null)
		{
			await _dictating.CancelAsync();
			return;
		}
		// Cancels itself after 60 seconds, so dictation ends even without a second tap; using
		// disposes it when the method ends.
		using var stop = new CancellationTokenSource(TimeSpan.FromSeconds(60));
		try
		{
			// Set before listening, so the next render shows the stop state.
			_dictating = stop;
			// An already written beginning is kept; the recognised words go after it.
			var before = string.IsNullOrWhiteSpace(_quick) ? "" : _quick.TrimEnd() + " ";
			try
			{
				// Each partial result replaces everything after the kept beginning and re-renders
				// through InvokeAsync.
				var recognised = await Dictation.ListenAsync(
					text => _ = InvokeAsync(() =>
					{
						_quick = before + Spoken(text);
						StateHasChanged();
					}), stop.Token);
				// A final empty result keeps what the partials have already shown.
				if (recognised != null)
					_quick = before + Spoken(recognised);
			}
			catch (Exception exception) when (exception is not OutOfMemoryException)
			{
				// A failed or cancelled dictation shows a message; the text from the partials
				// stays in the field.
				_error = Errors.Report(exception);
			}
		}
		finally
		{
			// Cleared in finally so the button returns to its normal state after success, failure
			// or cancellation.
			_dictating = null;
		}
	}

	/// <summary>The words that ask for a task, without the asking — the rest is the title.</summary>
	private static string Spoken(string text) =>
		System.Text.RegularExpressions.Regex.Replace(text.Trim(),
			@"^(tilføj|opret|ny)\s+opgave\b[\s,.:\-–]*", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

	/// <summary>Fills in the names of assigned users not among the calendar's people.</summary>
	private async Task LoadOtherNamesAsync()
	{
		// Collects distinct assignee ids that are neither among the calendar's people nor already
		// in _otherNames.
		var missing = (_tasks ?? [])
			.SelectMany(it => it.Assignees).Select(it => it.UserId).Distinct()
			.Where(id => _people.All(it => it.UserId != id) && !_otherNames.ContainsKey(id))
			.ToList();
		// Returns at once when every name is known, so no request is made.
		if (missing.Count == 0)
			return;
		// Each returned id and name goes into _otherNames, where Name looks before falling back to
		// the numbered label.
		foreach (var (id, name) in await Calendar.NamesAsync(missing))
			_otherNames[id] = name;
		StateHasChanged();
	}

	/// <summary>The first letters of the first two words, upper case, as the tile writes it.</summary>
	private static string Initials(string name) =>
		string.Concat(name.Split(' ', StringSplitOptions.RemoveEmptyEntries).Take(2).Select(it => char.ToUpperInvariant(it[0])));

	/// <summary>The day's start in this register's time.</summary>
	private static DateTimeOffset Start(DateOnly date) => LocalDay.Start(date);

	/// <summary>A day and a clock time together.</summary>
	private static DateTimeOffset At(DateOnly date, TimeOnly time) => LocalDay.At(date, time.ToTimeSpan());

	/// <summary>
	/// An empty string stays empty. Otherwise only the first character is upper-cased in the
	/// current culture, so "mon 3 feb" becomes "Mon 3 feb".
	/// </summary>
	private static string Capitalize(string text) => text.Length == 0 ? text : char.ToUpper(text[0], CultureInfo.CurrentCulture) + text[1..];
}
