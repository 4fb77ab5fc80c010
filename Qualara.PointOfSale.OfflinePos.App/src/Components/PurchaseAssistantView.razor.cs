/*
 * Loads purchase rows for the product groups the buyer has chosen, filters and sorts them into
 * five views, and reads the sales orders behind each row's reservations. The chosen groups are
 * stored in the register cache, and each save triggers a full reload through LoadAsync.
 * FetchOrdersAsync runs after every load and every view change, and only reads orders it has not
 * seen before. The restock flow runs in order: LoadRestockAsync preselects lines, the buyer
 * adjusts lines, quantities and draft targets, and then CreateOrdersAsync turns the chosen lines
 * into purchase-order drafts.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

// The purchase assistant: stock at hand, minus what is already reserved, plus what is
// already on its way on open purchase orders.
public partial class PurchaseAssistantView: ComponentBase
{
	/// <summary>
	/// Cache key that holds the chosen group ids as comma-separated invariant integers. The setting
	/// is cleared (set to null) when no group is chosen.
	/// </summary>
	private const string GroupsSetting = "purchase_assistant_groups";
	/// <summary>
	/// Page size for _limit. FetchOrdersAsync only looks at reservations on the first _limit shown
	/// rows, and Choose resets _limit to this value.
	/// </summary>
	private const int PageSize = 100;
	// Let the register fetch this many products in all groups; past that it asks for groups.
	private const int MaxWithoutGroups = 2000;

	/// <summary>
	/// Every AssistantView value, in declaration order, read once.
	/// </summary>
	private static readonly AssistantView[] Views = Enum.GetValues<AssistantView>();
	/// <summary>
	/// Used for parsing typed quantities and formatting numbers and dates with a comma decimal
	/// separator, so 1.5 is shown as "1,5".
	/// </summary>
	private static readonly CultureInfo Danish = new("da-DK");

	[Parameter] public EventCallback<HomeTarget> OnOpen { get; set; }
	[Parameter] public EventCallback<int> OnOpenOrder { get; set; }
	[Inject] private Documents Docs { get; set; }
	[Inject] private TimeProvider Time { get; set; }
	[Inject] private SalesOrders Orders { get; set; }
	[Inject] private RegisterAccess Access { get; set; }
	[Inject] private SnapshotCatalog Catalog { get; set; }
	[Inject] private PurchaseAssistant Assistant { get; set; }
	[Inject] private UiErrors Errors { get; set; }
	[Inject] private Texts T { get; set; }

	// Sales orders the reservations refer to, shown in the detail as well.
	private readonly Dictionary<int, SalesOrderListItem> _orders = [];
	// Restock orders waiting for the buyer to pick the lines: which products, how many,
	// and whether to add to that supplier's open draft instead of creating new purchase orders.
	private readonly HashSet<RestockSuggestion> _restockChosen = [];
	/// <summary>
	/// Quantities the buyer typed for each suggestion. RestockQuantity falls back to the
	/// recommended quantity when a suggestion has no entry here.
	/// </summary>
	private readonly Dictionary<RestockSuggestion, decimal> _restockQuantities = [];
	/// <summary>
	/// Maps a supplier id to the parsed value picked for it. A supplier that has drafts but no
	/// entry here counts as unanswered.
	/// </summary>
	private readonly Dictionary<int, int> _restockTargets = [];

	/// <summary>
	/// Stays null until a restock load succeeds. It keeps the previous list if a later load fails.
	/// </summary>
	private IReadOnlyList<RestockSuggestion>? _restock;
	private bool _ordering;
	private string? _orderMessage;
	private IReadOnlyDictionary<int, IReadOnlyList<RelatedDocument>>? _supplierDrafts;

	private int _limit = PageSize;
	private IReadOnlyList<PurchaseRow> _rows;
	private HashSet<int> _chosen = [];
	/// <summary>
	/// Holds the product count when no groups are chosen and the scope exceeds MaxWithoutGroups. In
	/// that case _rows stays null.
	/// </summary>
	private int? _tooMany;
	(int done, int total)? _progress;
	private DateTimeOffset? _loadedAt;
	private string? _error;
	private AssistantView _view;
	private string? _search;
	private int _group;
	/// <summary>
	/// ProductId of the expanded row, or null when no row is expanded.
	/// </summary>
	private int? _open;
	private bool _choosing;
	private string? _groupFilter;

	protected override async Task OnInitializedAsync()
	{
		// Entries that fail to parse or are not positive become 0 and are dropped, so "12,x,-3,7"
		// gives {12, 7}.
		_chosen = (Access.Cache.GetSetting(GroupsSetting) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)
			.Select(it => int.TryParse(it, NumberStyles.Integer, CultureInfo.InvariantCulture, out var id) ? id : 0)
			.Where(it => it > 0).ToHashSet();
		await LoadAsync();
	}

	private async Task LoadAsync()
	{
		// Setting _rows to null here separates "loading" from "loaded but empty". The other fields
		// are reset so stale results are not shown.
		_rows = null;
		_error = null;
		_progress = null;
		_open = null;
		_tooMany = null;
		try
		{
			var products = await Assistant.ScopeAsync(_chosen);
			// The limit applies only when no groups are chosen. For example, 2500 products sets
			// _tooMany to 2500 and returns without loading any rows.
			if (_chosen.Count == 0 && products.Count > MaxWithoutGroups)
			{
				_tooMany = products.Count;
				return;
			}

			// The progress callback re-renders through InvokeAsync, which runs StateHasChanged on
			// the component's dispatcher.
			_rows = await Assistant.LoadAsync(products, (done, total) =>
			{
				_progress = (done, total);
				InvokeAsync(StateHasChanged);
			});
			_loadedAt = Time.GetUtcNow();
			StateHasChanged();
			// Rows are rendered first, and then the sales orders for the first page are read.
			await FetchOrdersAsync();
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			Errors.Log(exception);
			_error = Errors.Report(exception);
			// If rows were already assigned they are kept; otherwise they become empty so the view
			// leaves its loading state.
			_rows ??= [];
		}
	}

	// Restock suggestions from Sapera, grouped by supplier in the dialog. Preselects the lines
	// with a recommended quantity and a supplier; the buyer corrects the quantities and which
	// products to leave out before any order is created.
	private async Task LoadRestockAsync()
	{
		_ordering = true;
		_error = null;
		_orderMessage = null;
		try
		{
			// Earlier choices are cleared before the call. If the call fails they stay empty while
			// _restock still holds the older list.
			_restockChosen.Clear();
			_restockQuantities.Clear();
			_restockTargets.Clear();
			var suggestions = await Docs.RestockSuggestionsAsync(null);
			_restock = suggestions;
			// Reads drafts in a single call, using the distinct supplier ids of the suggestions
			// that have a supplier.
			_supplierDrafts = await Docs.SupplierDraftOrdersAsync(
				suggestions.Where(it => it.SupplierId.HasValue).Select(it => it.SupplierId.Value).Distinct().ToList());
			// Preselects only lines that have a positive recommendation and a supplier.
			foreach (var suggestion in suggestions.Where(it => it.Recommended > 0 && it.SupplierId.HasValue))
			{
				_restockChosen.Add(suggestion);
			}
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_error = Errors.Report(exception);
		}
		finally
		{
			_ordering = false;
		}
	}

	private void SetRestockTarget(int supplierId, object value)
	{
		// A value that cannot be parsed leaves the supplier's current target unchanged.
		if (int.TryParse(value?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var draft))
		{
			_restockTargets[supplierId] = draft;
		}
	}

	// A chosen line whose supplier has open drafts needs an answer: one of those drafts,
	// or a new order.
	private bool UnansweredSuppliers()
		=> _supplierDrafts is not null
			&& _restockChosen.Where(it => it.SupplierId is { } supplier && _supplierDrafts.ContainsKey(supplier))
				.Any(it => !_restockTargets.ContainsKey(it.SupplierId!.Value));

	/// <summary>
	/// The buyer's entry wins, then the recommendation, then 0.
	/// </summary>
	private decimal RestockQuantity(RestockSuggestion row)
		=> _restockQuantities.TryGetValue(row, out var quantity) ? quantity : row.Recommended ?? 0;

	/// <summary>
	/// Parses with Danish rules, so "12,5" becomes 12.5. Empty or unparsable input stores 0, which
	/// overrides the recommendation.
	/// </summary>
	private void SetRestockQuantity(RestockSuggestion row, object value)
		=> _restockQuantities[row] = decimal.TryParse(value?.ToString(), NumberStyles.Number, Danish, out var quantity)
			? quantity
			: 0;

	private void ChooseRestock(RestockSuggestion row, bool chosen)
	{
		if (chosen)
		{
			_restockChosen.Add(row);
		}
		else
		{
			_restockChosen.Remove(row);
		}
	}

	// Creates the chosen restock lines with their quantities, on new purchase-order drafts
	// or on the open drafts the buyer picked per supplier.
	private async Task CreateOrdersAsync()
	{
		_ordering = true;
		try
		{
			// Keeps the order of _restock and pairs each chosen line with its effective quantity.
			var chosen = _restock.Where(_restockChosen.Contains).Select(it => (it, RestockQuantity(it))).ToList();
			var created = await Docs.CreateRestockOrdersAsync(chosen, _restockTargets);
			_orderMessage = T.Format("{0} indkøbsordrer (kladder) har fået produkterne - se Indkøbsordrer.", created.Count);
			// Only the choices are cleared after success; typed quantities and targets stay.
			_restockChosen.Clear();
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			// Errors go into the order message, not _error.
			_orderMessage = Errors.Report(exception);
		}
		finally
		{
			_ordering = false;
		}
	}

	/// <summary>
	/// Closes the expanded row and resets the page before reading orders for the newly shown rows.
	/// </summary>
	private async Task Choose(AssistantView view)
	{
		_view = view;
		_open = null;
		_limit = PageSize;
		await FetchOrdersAsync();
	}

	/// <summary>
	/// Clicking the open row again closes it.
	/// </summary>
	private void Toggle(PurchaseRow row) => _open = _open == row.Product.ProductId ? null : row.Product.ProductId;

	private string ScopeText => _chosen.Count == 0
		? T["Viser alle produktgrupper med lagerførte produkter."]
		: T.Format("Viser kun de {0} valgte produktgrupper fra Sapera.", _chosen.Count);

	/// <summary>
	/// Groups present in the loaded rows, deduplicated by id (the first name is kept) and sorted by
	/// name.
	/// </summary>
	private IEnumerable<NamedItem> Groups
		=> (_rows ?? [])
			.Where(it => it.Product.CategoryId.HasValue)
			.Select(it => new NamedItem(it.Product.CategoryId!.Value, it.Product.CategoryName ?? ""))
			.DistinctBy(it => it.Id).OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase);

	/// <summary>
	/// Recomputed on every access. Sorting by Expected ascending puts the largest shortage first,
	/// for example -5, 0, 3.
	/// </summary>
	private List<PurchaseRow> Shown
		=> (_rows ?? [])
			.Where(Filter(_view))
			.Where(it => _group == 0 || it.Product.CategoryId == _group)
			.Where(it => string.IsNullOrWhiteSpace(_search)
				|| (it.Product.Identifier ?? "").Contains(_search.Trim(), StringComparison.CurrentCultureIgnoreCase)
				|| it.Product.Name.Contains(_search.Trim(), StringComparison.CurrentCultureIgnoreCase))
			.OrderBy(it => it.Expected).ThenBy(it => it.Product.Identifier).ToList();

	private static Func<PurchaseRow, bool> Filter(AssistantView view)
		=> view switch
		{
			AssistantView.NeedsAction => it => it.NeedsAction,
			AssistantView.CheckCoverage => it => it.CoveredByOrders,
			AssistantView.OnTheWay => it => it.OnOrder > 0,
			AssistantView.Reserved => it => it.Reserved > 0,
			AssistantView.UnderMinimum => it => it.ToBuy > 0,
			_ => throw ExhaustiveMatch.Failed(view)
		};

	private string Title(AssistantView view)
		=> view switch
		{
			AssistantView.NeedsAction => T["Kræver handling"],
			AssistantView.CheckCoverage => T["Tjek dækning"],
			AssistantView.OnTheWay => T["På vej fra leverandør"],
			AssistantView.Reserved => T["Reserverede produkter"],
			AssistantView.UnderMinimum => T["Under minimum"],
			_ => throw ExhaustiveMatch.Failed(view)
		};

	private string Detail(AssistantView view)
		=> view switch
		{
			AssistantView.NeedsAction => T["Forventet disponibel er negativ, også efter indkøb"],
			AssistantView.CheckCoverage => T["Minus nu, men indkøbsordrer dækker manglen"],
			AssistantView.OnTheWay => T["Produkter på åbne indkøbsordrer"],
			AssistantView.Reserved => T["Produkter med reservationer nu"],
			AssistantView.UnderMinimum => T["Under minimum, også med det der er på vej: køb op til maksimum"],
			_ => throw ExhaustiveMatch.Failed(view)
		};

	/// <summary>
	/// Tone keyword for each view. OnTheWay and Reserved fall through to "ok".
	/// </summary>
	private static string Tone(AssistantView view)
		=> view switch
		{
			AssistantView.NeedsAction => "bad",
			AssistantView.CheckCoverage or AssistantView.UnderMinimum => "warn",
			_ => "ok"
		};

	private static string Verdict(PurchaseRow row)
		=> row.Verdict switch
		{
			PurchaseVerdict.Shortage => "short",
			PurchaseVerdict.NoneLeft => "zero",
			PurchaseVerdict.Surplus => "surplus",
			_ => throw ExhaustiveMatch.Failed(row.Verdict)
		};

	/// <summary>
	/// A shortage negates Expected so the shown number is positive; for example, -3.5 is shown as
	/// "3,5".
	/// </summary>
	private string VerdictText(PurchaseRow row)
		=> row.Verdict switch
		{
			PurchaseVerdict.Shortage => T.Format("Mangler {0}", Number(-row.Expected)),
			PurchaseVerdict.NoneLeft => T["0 tilbage"],
			PurchaseVerdict.Surplus => T.Format("Overskud {0}", Number(row.Expected)),
			_ => throw ExhaustiveMatch.Failed(row.Verdict)
		};

	private static string Number(decimal value) => value.ToString("0.##", Danish);

	/// <summary>
	/// Returns an order id only when a source id exists and the source type contains "SalesOrder",
	/// ignoring case.
	/// </summary>
	private static int? SalesOrderOf(PurchaseReservation reservation)
		=> reservation.SourceId is { } id
		   && (reservation.SourceType ?? "").Contains("SalesOrder", StringComparison.OrdinalIgnoreCase)
			? id : null;

	private string LatestReservation(PurchaseRow row)
	{
		// Orders that are not fetched, or that are stored as null, give null, which Max skips.
		// With no dated order the result is null and an empty string is shown.
		var latest = row.Reservations.Select(SalesOrderOf).OfType<int>().Select(it => _orders.GetValueOrDefault(it)?.CreatedAt).Max();
		return latest is { } date ? date.ToLocalTime().ToString("dd.MM.yyyy HH:mm", Danish) : "";
	}

	// The sales orders behind the reservations of the shown rows, read in one call;
	// orders that could not be read are kept as empty so they are not asked for again.
	private async Task FetchOrdersAsync()
	{
		// Reads only ids missing from _orders, so orders fetched earlier, or that failed earlier,
		// are not requested again.
		var ids = Shown.Take(_limit).SelectMany(it => it.Reservations).Select(SalesOrderOf).OfType<int>()
			.Distinct().Where(it => !_orders.ContainsKey(it)).ToList();
		if (ids.Count == 0)
		{
			return;
		}

		try
		{
			var fetched = await Orders.SummariesAsync(ids);
			foreach (var id in ids)
			{
				// Ids absent from the result are stored as null.
				_orders[id] = fetched.GetValueOrDefault(id);
			}
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			Errors.Log(exception);
			foreach (var id in ids)
			{
				_orders[id] = null;
			}
		}

		StateHasChanged();
	}

	private void ToggleGroup(int id)
	{
		// Remove returns false when the id is absent, in which case it is added, so each call
		// flips membership.
		if (!_chosen.Remove(id))
		{
			_chosen.Add(id);
		}
	}

	private IEnumerable<NamedItem> ShownGroups
		=> Catalog.ProductCategories().Where(it =>
			string.IsNullOrWhiteSpace(_groupFilter) || it.Name.Contains(_groupFilter.Trim(), StringComparison.CurrentCultureIgnoreCase));

	/// <summary>
	/// Adds every group that matches the filter and never removes any.
	/// </summary>
	private void ChooseShown() => _chosen.UnionWith(ShownGroups.Select(it => it.Id));

	private async Task SaveGroupsAsync()
	{
		_choosing = false;
		// Joins with invariant formatting so the parser in OnInitializedAsync reads the same ids
		// back.
		Access.Cache.SetSetting(GroupsSetting, _chosen.Count == 0
			? null : string.Join(",", _chosen.Select(it => it.ToString(CultureInfo.InvariantCulture))));
		await LoadAsync();
	}

	private enum AssistantView
	{
		NeedsAction,
		CheckCoverage,
		OnTheWay,
		Reserved,
		UnderMinimum
	}
}
