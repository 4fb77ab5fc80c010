/*
 * A generic Blazor grid that filters, sorts and shows a list of rows, and keeps checked rows,
 * column widths and named setups. On the first parameter set, OnParametersSetAsync picks a state:
 * a setup requested from the menu, the register's own default, the shared default, or Initial.
 * Refresh then rebuilds _rows from Rows and State. Column, filter and setup actions edit or
 * replace State and go through ChangedAsync, which refreshes and can raise OnStateChanged. Own
 * setups are written with QuickFilters.Save and announced through MenuSetups; Sapera setups go
 * through SaperaStates. A script module attached after the first render reports column resizes
 * back through ColumnResized.
 */
using System.Runtime.CompilerServices;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

public partial class DataGrid<TRow> : IAsyncDisposable
{
	/// <summary>
	/// Decimalkomma og tusindtalsskilletegn – ikke et lokalt talformat som kan skifte enhed eller locale.
	/// </summary>
	private static readonly System.Globalization.CultureInfo Danish = System.Globalization.CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// RowClickedAsync compares the time between two clicks on the same row against this window.
	/// </summary>
	private static readonly TimeSpan DoubleClickTime = TimeSpan.FromMilliseconds(500);

	/// <summary>
	/// Gives each row an identity key without keeping the row alive: the first lookup creates an
	/// object, and later lookups return the same one while the row lives.
	/// </summary>
	private readonly ConditionalWeakTable<object, object> _rowKeys = new();

	[Parameter, EditorRequired]
	public string Name { get; set; } = "";

	[Parameter, EditorRequired]
	public IReadOnlyList<GridColumn<TRow>> Columns { get; set; } = [];

	[Parameter, EditorRequired]
	public IReadOnlyList<TRow> Rows { get; set; } = [];

	[Parameter]
	public IReadOnlyList<GridQuickFilter> SharedQuickFilters { get; set; } = [];

	[Parameter]
	public bool SavesToSapera { get; set; }

	/// <summary>
	/// Om alle rækker er hentet. Afgør om summer kan være rigtige for hele listen, eller kun for det der er indlæst.
	/// </summary>
	[Parameter]
	public bool IsComplete { get; set; } = true;

	/// <summary>
	/// Den opsætning de har fået.
	/// </summary>
	[Parameter]
	public GridState? Initial { get; set; }

	[Parameter]
	public Func<TRow, string?>? RowClass { get; set; }

	[Parameter]
	public bool Checkable { get; set; }

	[Parameter]
	public EventCallback<IReadOnlyList<TRow>> OnCheckedChanged { get; set; }

	[Parameter]
	public Func<TRow, string>? Trailing { get; set; }

	[Parameter]
	public EventCallback<TRow> OnRowClick { get; set; }

	/// <summary>
	/// Der kommer et enkeltklik først – der er ikke tid til at vente på et mulig dobbeltklik.
	/// </summary>
	[Parameter]
	public EventCallback<TRow> OnRowDoubleClick { get; set; }

	[Parameter]
	public EventCallback<TRow> OnRowLongPress { get; set; }

	[Parameter]
	public EventCallback<GridState> OnStateChanged { get; set; }

	[Parameter]
	public EventCallback<GridState> OnColumnsChanged { get; set; }

	/// <summary>
	/// Fylder bredden ud. Til lister som står alene, så de ikke halvvejs kan ses for panelerne.
	/// </summary>
	[Parameter]
	public bool Fit { get; set; }

	/// <summary>
	/// Scroller til rækken der er markeret.
	/// </summary>
	[Parameter]
	public bool ScrollToMarked { get; set; }

	/// <summary>
	/// Replaced whole by ApplyQuick, ApplyInitial and the first parameter set; edited in place by
	/// the column actions.
	/// </summary>
	public GridState State { get; private set; } = new();

	/// <summary>
	/// The register's own setups for this grid name. Each change builds a new list and then writes
	/// it with SaveOwn.
	/// </summary>
	private IReadOnlyList<GridQuickFilter> _quick = [];
	/// <summary>
	/// Rows after filter and sort, rebuilt by Refresh. They are the source for display, check-all,
	/// export and checked notifications.
	/// </summary>
	private List<TRow> _rows = [];
	private readonly HashSet<TRow> _checked = [];
	/// <summary>
	/// Setups saved to Sapera in this session. AllQuick lists them after the shared ones unless a
	/// shared one has the same name.
	/// </summary>
	private readonly List<GridQuickFilter> _savedInSapera = [];
	private readonly HashSet<int> _saveGroupIds = [];
	private string _saveName = "";
	private Dictionary<string, int> _widths = new();
	/// <summary>
	/// Keys of columns whose text is blank in every shown row.
	/// </summary>
	private HashSet<string> _empty = [];

	private SortChoice _sortEdit;
	/// <summary>
	/// Name of the active setup, or null when the state came from Initial.
	/// </summary>
	private string? _current;
	private Menu _menu;
	private bool _saving;
	private SaveWhere _saveWhere;
	private bool _saveBusy;
	private string? _saveError;
	private IReadOnlyList<(int, string)>? _saveGroups;
	private bool _saveShortcut;
	private bool _saveInMenu;
	private bool _saveDefault;
	private List<ColumnChoice>? _columnsDialog;
	private int? _columnIndex;
	private GridColumn<TRow>? _filterColumn;
	private GridFilter? _filterEdit;
	private string? _optionSearch;
	private ElementReference _table;
	private IJSObjectReference? _module;
	private IJSObjectReference? _resizer;
	private DotNetObjectReference<DataGrid<TRow>>? _self;
	private string? _saveNote;

	[Inject]
	private MainMenuListSetups MenuSetups { get; set; } = null!;
	[Inject] private TabChoices Groups { get; set; } = null!;
	[Inject] private RegisterAccess Access { get; set; } = null!;
	[Inject] private SaperaListStates SaperaStates { get; set; } = null!;
	[Inject] private IJSRuntime Js { get; set; } = null!;
	[Inject] private GridWidths WidthStore { get; set; } = null!;
	[Inject] private UiStall Stall { get; set; } = null!;
	[Inject] private TimeProvider Time { get; set; } = null!;

	[Inject] private GridQuickFilters QuickFilters { get; set; } = null!;
	[Inject] private Shared.Components.UiErrors Errors { get; set; } = null!;
	[Inject] private Store.Localization.Texts T { get; set; } = null!;
}
partial class DataGrid<TRow>
{
	enum Menu { None, Setup, Quick, Manage }
	enum SortChoice { None, Ascending, Descending }
	enum SaveWhere { Register, SaperaMine, SaperaGroups, SaperaAll }

	private sealed class ColumnChoice(string key, string caption, bool shown)
	{
		public string Key { get; } = key;
		public string Caption { get; } = caption;
		public bool Shown { get; set; } = shown;
	}

	/// <summary>
	/// The script is loaded only once, after the first render, because _table is bound only then.
	/// BuildHash in the query string makes each build fetch its own script. attach gets a .NET
	/// reference so the script can call ColumnResized.
	/// </summary>
	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (!firstRender)
		{
			return;
		}

		_module = await Js.InvokeAsync<IJSObjectReference>("import", "./_content/Qualara.PointOfSale.OfflinePos.App/Components/Grid/DataGrid.js?" + BuildHash.Value);
		_resizer = await _module.InvokeAsync<IJSObjectReference>("attach", _self = DotNetObjectReference.Create(this), _table, Name);
	}

	/// <summary>
	/// Called from script, so it is wrapped in InvokeAsync to run on the renderer. The widths are
	/// saved per grid name on every resize, and the re-render lets WidthStyle apply the new width.
	/// </summary>
	[JSInvokable]
	public Task ColumnResized(string key, int width) => InvokeAsync(() =>
	{
		_widths[key] = width;
		WidthStore.Save(Name, _widths);
		StateHasChanged();
	});

	/// <summary>
	/// With no stored widths, WidthStyle returns null for every column and the fixed sizes apply
	/// again.
	/// </summary>
	private void ResetWidths()
	{
		_widths.Clear();
		WidthStore.Save(Name, _widths);
		_menu = Menu.None;
	}

	/// <summary>
	/// Requests for other grids, or arriving after dispose, are ignored. Take is called only once a
	/// setup with that name exists. The update runs through InvokeAsync because the event is raised
	/// outside rendering.
	/// </summary>
	private void MenuSetupRequested(string listName, string setupName)
	{
		if (listName != Name || _disposed)
		{
			return;
		}

		var chosen = AllQuick.FirstOrDefault(it => it.Name == setupName);
		if (chosen is null)
		{
			return;
		}

		MenuSetups.Take(listName);
		_ = InvokeAsync(async () =>
		{
			await ApplyQuick(chosen);
			StateHasChanged();
		});
	}

	private bool _disposed;

	/// <summary>
	/// Unsubscribing and setting _disposed come first, so a late menu request does nothing.
	/// Disconnect and cancel errors from the script calls are swallowed, and the .NET reference is
	/// released after them.
	/// </summary>
	public async ValueTask DisposeAsync()
	{
		MenuSetups.Requested -= MenuSetupRequested;
		_disposed = true;
		try
		{
			if (_resizer is not null)
			{
				await _resizer.InvokeVoidAsync("dispose");
				await _resizer.DisposeAsync();
			}
			if (_module is not null)
			{
				await _module.DisposeAsync();
			}
		}
		catch (Exception ex) when (ex is JSDisconnectedException or TaskCanceledException)
		{
			// Forbindelsen er væk allerede.
		}
		_self?.Dispose();
	}
}
partial class DataGrid<TRow>
{
	/// <summary>
	/// A click counts as double only when the same row was clicked within the window of the last
	/// recorded click, and OnRowClick fires in both cases. After a double the record is cleared, so
	/// a third quick click starts a new pair. Example: clicks at 0, 300 and 600 ms on one row give
	/// single, double, single.
	/// </summary>
	private async Task RowClickedAsync(TRow row)
	{
		var now = Time.GetUtcNow();
		var isDouble = _lastClick is { } last && now - last.At <= DoubleClickTime && EqualityComparer<TRow>.Default.Equals(last.Row, row);
		_lastClick = isDouble ? null : (row, now);
		await OnRowClick.InvokeAsync(row);
		if (isDouble)
		{
			await OnRowDoubleClick.InvokeAsync(row);
		}
	}

	private (TRow Row, DateTimeOffset At)? _lastClick;

	/// <summary>
	/// Any choice other than Register goes to Sapera. The local Sapera list replaces an entry with
	/// the same name. On error, except out of memory, the message is kept in _saveError and the
	/// dialog stays open, because _saving is cleared only on success.
	/// </summary>
	private async Task SaveQuickAsync()
	{
		if (_saveWhere == SaveWhere.Register)
		{
			SaveQuick();
			return;
		}

		_saveBusy = true;
		_saveError = null;
		try
		{
			var name = _saveName.Trim();
			// leftOut holds the filters that could not be sent, and they are named in the note
			// shown afterwards.
			var columns = State.ToSaperaColumns(Columns, out var leftOut);
			// Group ids are sent only for a group save; otherwise null.
			var groups = _saveWhere == SaveWhere.SaperaGroups ? _saveGroupIds.ToList() : null;
			await SaperaStates.SaveAsync(Name, name, _saveShortcut, _saveWhere == SaveWhere.SaperaAll, columns, groups, _saveInMenu && HasMenuEntry);
			_savedInSapera.RemoveAll(it => it.Name == name);
			_savedInSapera.Add(new GridQuickFilter(name, _saveShortcut, false, State.Copy(), true, true, false));
			MenuSetups.NotifyChanged();
			_current = name;
			_saving = false;
			_saveNote = leftOut.Count == 0 ? null : T.Format("Gemt i Sapera uden filteret på {0} (valg blandt Saperas værdier gemmes kun på kassen).", string.Join(", ", leftOut));
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_saveError = Errors.Report(ex, nameof(SaveQuickAsync));
		}
		finally
		{
			_saveBusy = false;
		}
	}

	/// <summary>
	/// Selects group saving and loads the groups only the first time. After a failed load,
	/// _saveGroups stays null, so the next choice tries again.
	/// </summary>
	private async Task ChooseSaveGroupsAsync()
	{
		_saveWhere = SaveWhere.SaperaGroups;
		if (_saveGroups is not null)
		{
			return;
		}

		_saveBusy = true;
		_saveError = null;
		try
		{
			_saveGroups = await Groups.GroupsAsync();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_saveError = Errors.Report(ex, nameof(ChooseSaveGroupsAsync));
		}
		finally
		{
			_saveBusy = false;
		}
	}

	private void ToggleSaveGroup(int id, bool chosen)
	{
		if (chosen)
		{
			_saveGroupIds.Add(id);
		}
		else
		{
			_saveGroupIds.Remove(id);
		}
	}

	/// <summary>
	/// Gemmes på kassen.
	/// </summary>
	void SaveQuick()
	{
		// Replaces an own setup with the same name. When saving as default, IsDefault is cleared
		// on all the others first.
		var name = _saveName.Trim();
		_quick = _quick.Where(it => it.Name != name)
			.Select(it => _saveDefault ? it with { IsDefault = false } : it)
			.Concat([new GridQuickFilter(name, _saveShortcut, _saveDefault, State.Copy(), false, true, _saveInMenu && HasMenuEntry)])
			.ToList();
		SaveOwn();
		_current = name;
		_saving = false;
	}
}
partial class DataGrid<TRow>
{
	/// <summary>
	/// A null row cannot be a key in the weak table, so it gets a new object on every call.
	/// </summary>
	private object RowKey(TRow row) => row is not null ? _rowKeys.GetValue(row, _ => new object()) : new object();

	private Task Toggle(TRow row)
	{
		if (!_checked.Remove(row))
		{
			_checked.Add(row);
		}
		return CheckedChangedAsync();
	}

	private Task ToggleAll()
	{
		// If every filtered row is already checked, all checks are cleared; otherwise all filtered
		// rows are checked.
		if (_rows.All(_checked.Contains))
		{
			_checked.Clear();
		}
		else
		{
			_checked.UnionWith(_rows);
		}
		return CheckedChangedAsync();
	}

	public Task ClearCheckedAsync()
	{
		_checked.Clear();
		return CheckedChangedAsync();
	}

	/// <summary>
	/// Walks _rows rather than the set, so the callback gets checked rows in display order.
	/// </summary>
	private Task CheckedChangedAsync() => OnCheckedChanged.InvokeAsync(_rows.Where(_checked.Contains).ToList());

	/// <summary>
	/// Shared setups come first, then Sapera ones not shadowed by a shared name, then own ones
	/// sorted case-insensitively in the current culture. An own setup that shares a shared name is
	/// still listed, but FirstOrDefault lookups by name find the shared one first.
	/// </summary>
	IEnumerable<GridQuickFilter> AllQuick => SharedQuickFilters.Concat(_savedInSapera.Where(it => SharedQuickFilters.All(shared => shared.Name != it.Name)))
			.Concat(_quick.OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase));

	/// <summary>
	/// True when the active name matches any own setup, even if a shared setup has the same name.
	/// </summary>
	bool CurrentIsOwn => _current is not null && _quick.Any(it => it.Name == _current);

	bool HasMenuEntry => PosMenu.HasMenuEntry(Name);

	/// <summary>
	/// En opsætning uden bredde beholder de faste mål.
	/// </summary>
	private string? WidthStyle(string key) => _widths.TryGetValue(key, out var width)
		? string.Create(System.Globalization.CultureInfo.InvariantCulture, $"width: {width}px; min-width: {width}px; max-width: {width}px") : null;

	/// <summary>
	/// A plain ordinal substring test on the class string the row gets.
	/// </summary>
	private bool IsMarked(TRow it) => RowClass?.Invoke(it)?.Contains("grid-row-marked", StringComparison.Ordinal) is true;
}
partial class DataGrid<TRow>
{
	private bool _scrolledToMarked;

	/// <summary>
	/// Exports the filtered rows in the shown column order, using the same text as the cells.
	/// </summary>
	private string ExportUrl()
	{
		var columns = VisibleColumns.ToList();
		return CsvExport.DataUrl(
			columns.Select(it => it.Caption).ToList(),
			_rows.Select<TRow, IReadOnlyList<string>>(row => columns.Select(column => column.Text(row)).ToList()));
	}

	/// <summary>
	/// Keys with no matching column are dropped, and the order of State.Columns is kept.
	/// </summary>
	private IEnumerable<GridColumn<TRow>> VisibleColumns => State.Columns
		.Select(key => Columns.FirstOrDefault(it => it.Key == key))
		.OfType<GridColumn<TRow>>();

	/// <summary>
	/// The first call loads own setups and widths, subscribes to menu requests and picks the state
	/// in this order: menu request, own default, shared default, Initial. OnStateChanged is raised
	/// once for that choice. Every call, including later ones, refreshes the rows.
	/// </summary>
	protected override async Task OnParametersSetAsync()
	{
		if (!_initialized)
		{
			_initialized = true;
			_quick = QuickFilters.List(Name);
			_widths = WidthStore.Get(Name);
			MenuSetups.Requested += MenuSetupRequested;
			var asked = MenuSetups.Take(Name);
			var chosen = (asked is not null ? AllQuick.FirstOrDefault(it => it.Name == asked) : null)
				?? _quick.FirstOrDefault(it => it.IsDefault)
				?? SharedQuickFilters.FirstOrDefault(it => it.IsDefault);
			if (chosen is not null)
			{
				State = Valid(chosen.State.Copy());
				_current = chosen.Name;
			}
			else
			{
				State = InitialState();
			}
			await OnStateChanged.InvokeAsync(State);
		}
		Refresh();
	}

	/// <summary>
	/// Listen efter filter og sortering. Checkede rækker der filtreres væk forsvinder med – ellers står der tal i summen for noget der ikke vises.
	/// </summary>
	private void Refresh()
	{
		_rows = Rows.Filtered(Columns, State, Time.GetLocalNow().Date).ToList();
		var before = _checked.Count;
		// Checked rows that were filtered away are dropped. Listeners are told only when the count
		// changed, posted through InvokeAsync because Refresh is synchronous.
		_checked.IntersectWith(_rows);
		if (_checked.Count != before)
		{
			_ = InvokeAsync(CheckedChangedAsync);
		}
		// En kolonne hvor alle viste rækker er tomme: man ser det med det samme, i stedet for for hver række.
		_empty = _rows.Count == 0 ? [] : Columns.Where(column => _rows.All(row => string.IsNullOrWhiteSpace(column.Text(row)))).Select(it => it.Key).ToHashSet();
	}

	/// <summary>
	/// The first column (index 0) is never treated as empty.
	/// </summary>
	bool IsEmpty(GridColumn<TRow> column, int index) => index > 0 && _empty.Contains(column.Key);

	private GridState InitialState() => Valid(Initial?.Copy() ?? new GridState());

	/// <summary>
	/// Drops unknown and duplicate column keys, and filters on unknown keys. If no column is left,
	/// it shows every column not marked InitiallyHidden. The object is changed in place, so callers
	/// pass a copy. Example: with known keys {a, b}, [a, x, a] becomes [a], and [x] becomes [b] if
	/// b is not hidden.
	/// </summary>
	private GridState Valid(GridState state)
	{
		var known = Columns.Select(it => it.Key).ToHashSet();
		state.Columns = state.Columns.Where(known.Contains).Distinct().ToList();
		if (state.Columns.Count == 0)
		{
			state.Columns = Columns.Where(it => !it.InitiallyHidden).Select(it => it.Key).ToList();
		}
		state.Filters = state.Filters.Where(it => known.Contains(it.Key)).ToDictionary(it => it.Key, it => it.Value);
		return state;
	}
}
partial class DataGrid<TRow>
{
	private bool _initialized;

	/// <summary>
	/// Filter and sort changes pass true to raise OnStateChanged; column layout changes pass false
	/// and raise OnColumnsChanged instead.
	/// </summary>
	private Task ChangedAsync(bool server)
	{
		Refresh();
		return server
			? OnStateChanged.InvokeAsync(State)
			: Task.CompletedTask;
	}

	bool IsFiltered(GridColumn<TRow> column) => State.Filters.TryGetValue(column.Key, out var filter) && filter.IsSet(column.Filter);

	/// <summary>
	/// Edits a copy of the filter, so closing without applying leaves State unchanged. The sort
	/// choice shows the current sort only when this column is the sort key.
	/// </summary>
	void OpenColumn(GridColumn<TRow> column)
	{
		_filterColumn = column;
		_filterEdit = State.Filters.TryGetValue(column.Key, out var filter) ? filter.Copy() : new();
		_sortEdit = State.SortKey != column.Key ? SortChoice.None : State.SortDescending ? SortChoice.Descending : SortChoice.Ascending;
		_optionSearch = null;
	}

	/// <summary>
	/// A filter that is not set removes the column's filter. None clears the sort only when this
	/// column was the sort key.
	/// </summary>
	async Task ApplyColumn(GridColumn<TRow> column, GridFilter? filter, SortChoice sort)
	{
		if (filter is not null && filter.IsSet(column.Filter))
		{
			State.Filters[column.Key] = filter;
		}
		else
		{
			State.Filters.Remove(column.Key);
		}
		if (sort != SortChoice.None)
		{
			State.SortKey = column.Key;
			State.SortDescending = sort == SortChoice.Descending;
		}
		else if (State.SortKey == column.Key)
		{
			State.SortKey = null;
		}
		_filterColumn = null;
		await ChangedAsync(true);
	}

	/// <summary>
	/// Choosing the active preset again turns it off, and any preset choice clears a custom date
	/// range.
	/// </summary>
	static void ChoosePreset(GridFilter filter, string preset)
	{
		filter.Preset = filter.Preset == preset ? null : preset;
		filter.DateFrom = filter.DateTo = null;
	}

	/// <summary>
	/// Parsed with the invariant culture; text that fails to parse gives null.
	/// </summary>
	static DateTime? ParseDate(object? value) => DateTime.TryParse(value?.ToString(), System.Globalization.CultureInfo.InvariantCulture, default, out var date) ? date : null;

	/// <summary>
	/// Values come from all Rows, not only the filtered ones, taken from Option when given and
	/// otherwise from the cell text. Without a Sapera list they are sorted in natural order. For
	/// server-filtered columns only the Sapera list is used. Otherwise the Sapera list comes first,
	/// followed by the unlisted seen values.
	/// </summary>
	IReadOnlyList<string> OptionsOf(GridColumn<TRow> column)
	{
		var seen = Rows.Select(row => column.Option?.Invoke(row) ?? column.Text(row)).Distinct();
		if (column.Options is not { } sapera)
		{
			return seen.OrderBy(it => it, GridRowExtensions.NaturalOrder.Instance).ToList();
		}
		if (!column.IsServerFiltered)
		{
			var merged = new List<string>();
			merged.AddRange(sapera);
			merged.AddRange(seen.Where(it => !sapera.Contains(it)).OrderBy(it => it, GridRowExtensions.NaturalOrder.Instance));
			return merged;
		}
		return sapera;
	}

	/// <summary>
	/// Null Options means every option is chosen, so the first change starts from the full list and
	/// returns to null once all are chosen again. Example: with [A, B, C], unchecking B gives [A,
	/// C], and checking B gives [A, C, B], which becomes null.
	/// </summary>
	void ToggleOption(GridColumn<TRow> column, GridFilter filter, string option, bool on)
	{
		var all = OptionsOf(column);
		var chosen = filter.Options ?? [.. all];
		if (on && !chosen.Contains(option))
		{
			chosen.Add(option);
		}
		else if (!on)
		{
			chosen.Remove(option);
		}
		filter.Options = all.All(chosen.Contains) ? null : chosen;
	}

	/// <summary>
	/// Lists the shown columns in their current order, then the hidden ones in definition order.
	/// </summary>
	void OpenColumns()
	{
		_menu = Menu.None;
		var shown = State.Columns;
		_columnsDialog = shown.Select(key => Columns.First(it => it.Key == key))
			.Select(it => new ColumnChoice(it.Key, it.Caption, true))
			.Concat(Columns.Where(it => !shown.Contains(it.Key)).Select(it => new ColumnChoice(it.Key, it.Caption, false)))
			.ToList();
		_columnIndex = null;
	}

	/// <summary>
	/// Swaps the selected entry with the one `by` places away and keeps the selection on the moved
	/// entry. It does nothing without an open dialog or a selection.
	/// </summary>
	void MoveColumn(int by)
	{
		if (_columnsDialog is not { } chosen || _columnIndex is not { } index)
		{
			return;
		}
		var to = index + by;
		(chosen[index], chosen[to]) = (chosen[to], chosen[index]);
		_columnIndex = to;
	}

	/// <summary>
	/// Only checked entries are kept, in the order of the dialog.
	/// </summary>
	async Task ApplyColumns()
	{
		State.Columns = _columnsDialog!.Where(it => it.Shown).Select(it => it.Key).ToList();
		_columnsDialog = null;
		await ChangedAsync(false);
		await OnColumnsChanged.InvokeAsync(State);
	}

	async Task HideColumn(string key)
	{
		State.Columns.Remove(key);
		await ChangedAsync(false);
		await OnColumnsChanged.InvokeAsync(State);
	}

	async Task ApplyQuick(GridQuickFilter quick)
	{
		State = Valid(quick.State.Copy());
		_current = quick.Name;
		_menu = Menu.None;
		await ChangedAsync(true);
	}

	async Task ApplyInitial()
	{
		State = InitialState();
		_current = null;
		_menu = Menu.None;
		await ChangedAsync(true);
	}

	/// <summary>
	/// Prefills the save dialog with the active name, saving on the register with the shortcut on.
	/// The main menu choice is copied from an own setup with that name.
	/// </summary>
	void StartSaveQuick()
	{
		_menu = Menu.None;
		_saveName = _current ?? "";
		_saveShortcut = true;
		_saveDefault = false;
		_saveWhere = SaveWhere.Register;
		_saveError = null;
		_saveInMenu = _quick.FirstOrDefault(it => it.Name == _current)?.InMainMenu ?? false;
		_saveGroupIds.Clear();
		_saving = true;
	}

	/// <summary>
	/// Puts a copy of State into the own setup with the active name. If there is none, the list
	/// stays the same but is still saved.
	/// </summary>
	void UpdateCurrentQuick()
	{
		_menu = Menu.None;
		_quick = _quick.Select(it => it.Name == _current ? it with { State = State.Copy() } : it).ToList();
		SaveOwn();
	}

	void ChangeQuick(GridQuickFilter quick, GridQuickFilter changed)
	{
		_quick = _quick.Select(it => it.Name == quick.Name ? changed : it).ToList();
		SaveOwn();
	}

	void SetDefault(GridQuickFilter quick, bool on)
	{
		_quick = _quick.Select(it => it.Name == quick.Name ? it with { IsDefault = on } : on ? it with { IsDefault = false } : it).ToList();
		SaveOwn();
	}

	void DeleteQuick(GridQuickFilter quick)
	{
		_quick = _quick.Where(it => it.Name != quick.Name).ToList();
		SaveOwn();
		if (_current == quick.Name)
		{
			_current = null;
		}
	}

	/// <summary>
	/// Every own-setup change is written for this grid name and announced, so the main menu can
	/// update its entries.
	/// </summary>
	void SaveOwn()
	{
		QuickFilters.Save(Name, _quick);
		MenuSetups.NotifyChanged();
	}
}
