using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The registrator's "Opgaver" worklist (opgaver.md), wired like the calendar's "Opgaveliste": columns, quick filters, row style and row click, with the rows and the row action supplied by the one offering it.</summary>
public class TaskGrid : ComponentBase
{
	/// <summary>The shared grid's name; <see cref="SalesOrderListGrid"/> names its own list, and sharing names would share the unsaved layout.</summary>
	private const string ListName = "ActorTaskList";

	/// <summary>Danish work-site wording (pos-todo), for any date the grid shows.</summary>
	private static readonly System.Globalization.CultureInfo Danish = System.Globalization.CultureInfo.GetCultureInfo("da-DK");

	[Inject] private System.TimeProvider Time { get; set; } = null!;
	[Inject] private OrderEditing Editing { get; set; } = null!;
	[Inject] private SaperaListStates ListStates { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>The rows, from <see cref="TaskItemMapping.ToTodos"/>.</summary>
	[Parameter, EditorRequired]
	public IReadOnlyList<TaskItem> Rows { get; set; } = [];

	/// <summary>The action on a row click (opgaver.md): "Start" opens the registrator's own sales order in the POS.</summary>
	[Parameter]
	public EventCallback<TaskItem> OnRowClick { get; set; }

	/// <summary>The row's style; the calendar's worklist's own "cal-row" (its look) sits outside the voucher-grid style, so it is the task rows' own: "task-row".</summary>
	[Parameter]
	public string RowClass { get; set; } = "task-row";

	/// <summary>The columns (Titel first, <see cref="TaskItemMapping"/>, opgaver.md).</summary>
	private IReadOnlyList<GridColumn<TaskItem>> _columns = [];

	/// <summary>The layout's own quick filters, shared (<see cref="SaperaListState"/>).</summary>
	private IReadOnlyList<GridQuickFilter> _shared = [];

	/// <summary>Assignee user ids against their names, for the grid, each loaded once.</summary>
	private readonly Dictionary<int, string> _userNames = [];

	/// <summary>The rows whose assignees' names were last loaded.</summary>
	private IReadOnlyList<TaskItem>? _namesLoadedFor;

	/// <summary>The shared data grid, saving its layout to Sapera.</summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// The sequence numbers are fixed literals, so the diff can match the grid across renders.
		builder.OpenComponent<DataGrid<TaskItem>>(0);
		builder.AddComponentParameter(1, "Name", ListName);
		builder.AddComponentParameter(2, "Columns", _columns);
		builder.AddComponentParameter(3, "Rows", Rows);
		builder.AddComponentParameter(4, "SharedQuickFilters", _shared);
		builder.AddComponentParameter(5, "SavesToSapera", true);
		// The same class is returned for every row. The delegate reads RowClass when it runs, so a
		// changed parameter shows on the next render.
		builder.AddComponentParameter(6, "RowClass", new Func<TaskItem, string>(_ => RowClass));
		// The parent's callback is wrapped with this component as receiver, so a row click
		// triggers a re-render here after the parent handles it.
		builder.AddComponentParameter(7, "OnRowClick", EventCallback.Factory.Create<TaskItem>(this, OnRowClick));
		builder.CloseComponent();
	}

	/// <summary>Loads the worklist's columns and the list's own saved quick filters, sharing the list name with the calendar, which is its own list's.</summary>
	protected override async Task OnInitializedAsync()
	{
		/* opgaver.md: Titel (the headline, the order's ScheduledText) first, then start,
		   flydende (floating, hidden), state, tildelt, type, salgsordre; the planning
		   columns (signet, constraint, casetypes) are no columns here. */
		_columns =
		[
			new GridColumn<TaskItem> { Key = "Title", Caption = T["Titel"], Text = it => it.Headline ?? it.Title },
			new GridColumn<TaskItem>
			{
				Key = "StartDate",
				Caption = T["Start"],
				Filter = GridFilterKind.DateRange,
				Text = it => it.From?.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish) ?? string.Empty,
				Date = it => it.From,
			},
			new GridColumn<TaskItem>
			{
				Key = "IsFloating",
				Caption = T["Flydende"],
				Filter = GridFilterKind.Options,
				Text = it => it.IsFloating ? T["Ja"] : T["Nej"],
				InitiallyHidden = true,
			},
			new GridColumn<TaskItem> { Key = "State", Caption = T["Status"], Filter = GridFilterKind.Options, Text = it => it.StateName ?? string.Empty },
			new GridColumn<TaskItem>
			{
				Key = "AssigneeUser",
				Caption = T["Tildelt"],
				Filter = GridFilterKind.Options,
				Text = it => string.Join(", ", it.Assignees.Select(assignee => _userNames.GetValueOrDefault(assignee.UserId)).OfType<string>()),
			},
			new GridColumn<TaskItem> { Key = "TypeName", Caption = T["Type"], Filter = GridFilterKind.Options, Text = it => it.TypeName ?? string.Empty },
			new GridColumn<TaskItem> { Key = "SalesOrder", Caption = T["Salgsordre"], Text = it => it.SalesOrder ?? string.Empty },
		];

		// Names are loaded before the quick filters, because the "Tildelt" column's text reads
		// _userNames, and the quick filters are built from these columns.
		await LoadUserNamesAsync();

		try
		{
			// A failure loading the saved filters is only logged, so the grid still renders with
			// its columns and no shared quick filters.
			IReadOnlyList<SaperaListState> ids = await ListStates.ForListAsync(ListName);
			// The local date, with its time cut off, is passed as the day that relative date
			// filters count from.
			_shared = ids.ToQuickFilters(_columns, Time.GetLocalNow().Date);
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			Errors.Log(exception, nameof(OnInitializedAsync));
		}
	}

	/// <summary>Loads names for assignees of rows supplied or replaced after initialization.</summary>
	protected override async Task OnParametersSetAsync()
	{
		if (!ReferenceEquals(Rows, _namesLoadedFor))
		{
			await LoadUserNamesAsync();
		}
	}

	/// <summary>Each assignee's name for the grid's column ("Tildelt").</summary>
	private async Task LoadUserNamesAsync()
	{
		_namesLoadedFor = Rows;
		// Each user is looked up once, however many rows name them. Rows with no assignees add
		// nothing, and an empty list makes no calls.
		foreach (int user in Rows.SelectMany(it => it.Assignees).Select(it => it.UserId).Distinct().Where(id => !_userNames.ContainsKey(id)).ToList())
		{
			try
			{
				// A user whose lookup fails or returns null gets no entry, so the column leaves
				// that assignee out rather than showing an empty name.
				string? name = await Editing.UserNameAsync(user);
				if (name is not null)
				{
					_userNames[user] = name;
				}
			}
			catch (Exception exception) when (exception is not OutOfMemoryException)
			{
				Errors.Log(exception, nameof(LoadUserNamesAsync));
			}
		}
	}
}
