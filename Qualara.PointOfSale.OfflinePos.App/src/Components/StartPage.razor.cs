/*
 * Renders the home page by hand in BuildRenderTree: a header with greeting, first name, date and
 * refresh button; an offline note; and two tabs that switch between the purchase assistant and an
 * overview of charts and key-figure tiles. OnInitialized restores the saved tab and seeds every
 * tile from Tiles.Known, so last known values show at once. After the first render RefreshAsync
 * runs FetchAsync for every tile kind and the chart refresh concurrently. A failed fetch stores a
 * "!"-prefixed Detail, which Detail() renders as a failure text. _disposed stops re-rendering once
 * the component is gone.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Forsiden: hilsen, dato, dagens nøgletal og én opdateringsknap, der henter alle tal igen
/// (med en "opdatering i gang"-tilstand). Et nøgletal kan åbne sin oversigt; har det ingen
/// yderligere oplysning, sker intet. En fane skifter til indkøbsassistenten.</summary>
public class StartPage : ComponentBase, IDisposable {
	/// <summary>
	/// Danish is also used for number grouping in CountText and AmountText, whatever the interface
	/// language.
	/// </summary>
	private static readonly CultureInfo Danish = new("da-DK");
	private static readonly CultureInfo English = new("en-GB");

	/// <summary>Hvilken fane forsiden står i lige nu — så den kan tages tilbage.</summary>
	private const string TabSetting = "home_tab";

	/// <summary>
	/// A counter rather than a flag: each RefreshAsync increments and decrements it, so overlapping
	/// refreshes keep the button disabled until the last one finishes.
	/// </summary>
	private int _refreshing;

	private bool _disposed;
	private bool _purchasing;
	/// <summary>
	/// A kind with no entry, or a null entry, renders as the "…" loading placeholder.
	/// </summary>
	private readonly Dictionary<HomeTileKind, HomeTile> _tiles = new();

	/// <summary>Tallene der hentes lige nu.</summary>
	private readonly HashSet<HomeTileKind> _loading = [];

	/// <summary>
	/// Set only when the overview tab renders HomeChartsView; while it is null, RefreshAsync uses a
	/// completed task for the charts.
	/// </summary>
	private HomeChartsView? _charts;

	[Inject]
	private TimeProvider Time { get; set; } = null!;

	[Inject]
	private TaskBoard Board { get; set; } = null!;

	[Inject]
	private RegisterAccess Access { get; set; } = null!;

	[Inject]
	private HomeTiles Tiles { get; set; } = null!;

	[Inject]
	private UiErrors Errors { get; set; } = null!;

	[Inject]
	private Texts T { get; set; } = null!;

	[Parameter]
	public EventCallback<HomeTarget> OnOpen {
		get;
		set;
	}

	/// <summary>Gives videre til indkøbsassistenten, når et af dens kort skal åbne en ordre.</summary>
	[Parameter]
	public EventCallback<int> OnOpenOrder {
		get;
		set;
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		DateTime now = Time.GetLocalNow().DateTime;

		builder.OpenElement(0, "section");
		builder.AddAttribute(1, "class", "pos-page home-page");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-page-head");
		builder.OpenElement(4, "div");
		builder.OpenElement(5, "h2");
		builder.AddContent(6, Greeting);
		builder.AddContent(7, ", ");
		builder.AddContent(8, FirstName);
		builder.CloseElement();
		builder.AddMarkupContent(9, "\n");
		builder.OpenElement(10, "p");
		builder.AddAttribute(11, "class", "pos-muted home-date");
		// Danish output such as "mandag d. 3. marts" becomes "Mandag d. 3. marts" after
		// Capitalize; English gives "Monday 3 March".
		builder.AddContent(12, Capitalize(T.IsEnglish
			? now.ToString("dddd d MMMM", English)
			: now.ToString("dddd 'd.' d. MMMM", Danish)));
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(13, "\n");
		builder.OpenElement(14, "button");
		builder.AddAttribute(15, "class", "pos-secondary pos-icon-button");
		builder.AddAttribute(16, "data-hotkey", "F5");
		builder.AddAttribute(17, "title", T["Opdatér"]);
		// Blazor omits the disabled attribute when the value is false.
		builder.AddAttribute(18, "disabled", _refreshing > 0);
		builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RefreshAsync));
		builder.OpenComponent<Icon>(20);
		builder.AddComponentParameter(21, "Name", "refresh");
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();

		// The tiles still show whatever values were last stored.
		if (!Access.IsOnline) {
			builder.OpenElement(22, "p");
			builder.AddAttribute(23, "class", "mobile-offline-note pos-offline-note");
			builder.AddContent(24, T["Offline — tallene er de senest hentede."]);
			builder.CloseElement();
		}

		builder.OpenElement(25, "div");
		builder.AddAttribute(26, "class", "pos-edit-tabs home-tabs");
		builder.OpenElement(27, "button");
		// Only the active tab gets pos-edit-tab-on; the other gets an empty suffix.
		builder.AddAttribute(28, "class", "pos-edit-tab home-tab-overview " + (_purchasing ? "" : "pos-edit-tab-on"));
		builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowPurchasing(false)));
		builder.AddContent(30, T["Overblik"]);
		builder.CloseElement();
		builder.AddMarkupContent(31, "\n");
		builder.OpenElement(32, "button");
		builder.AddAttribute(33, "class", "pos-edit-tab home-tab-purchasing " + (_purchasing ? "pos-edit-tab-on" : ""));
		builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowPurchasing(true)));
		builder.AddContent(35, T["Indkøbsassistent"]);
		builder.CloseElement();
		builder.CloseElement();

		if (_purchasing) {
			builder.OpenComponent<PurchaseAssistantView>(36);
			// Both callbacks are passed straight through to the assistant, so it reaches the same
			// handlers as this page.
			builder.AddComponentParameter(37, "OnOpen", EventCallback.Factory.Create(this, OnOpen));
			builder.AddComponentParameter(38, "OnOpenOrder", EventCallback.Factory.Create(this, OnOpenOrder));
			builder.CloseComponent();
		} else {
			builder.OpenComponent<HomeChartsView>(39);
			builder.AddComponentReferenceCapture(40, value => _charts = (HomeChartsView)value);
			builder.CloseComponent();

			builder.OpenElement(41, "div");
			builder.AddAttribute(42, "class", "home-tiles");
			// Tiles follow the order of HomeTiles.All. A tile is skipped only when a value exists
			// and is hidden, so a not-yet-loaded tile still shows its placeholder.
			foreach (HomeTileKind kind in HomeTiles.All) {
				HomeTile? tile = _tiles.GetValueOrDefault(kind);
				if (tile is { IsHidden: true }) {
					continue;
				}

				HomeTarget? target = Opens(kind);
				builder.OpenElement(43, "button");
				// For tone "ok" and OrdersAtRisk this gives "home-tile home-tile-ok
				// home-tile-ordersatrisk". With no tile the tone part is empty.
				builder.AddAttribute(44, "class", "home-tile home-tile-" + tile?.Tone + " home-tile-" + kind.ToString().ToLowerInvariant());
				// Tiles with no target are disabled, and OpenAsync does nothing for them anyway.
				builder.AddAttribute(45, "disabled", target is null);
				builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(kind)));
				builder.OpenElement(47, "span");
				builder.AddAttribute(48, "class", "home-tile-head");
				builder.OpenComponent<Icon>(49);
				builder.AddComponentParameter(50, "Name", IconOf(kind));
				builder.AddComponentParameter(51, "Size", 18);
				builder.CloseComponent();
				builder.AddContent(52, Title(kind));
				builder.CloseElement();
				if (tile is null) {
					builder.AddMarkupContent(53, "<span class=\"home-tile-count home-tile-loading\">…</span>");
				} else {
					builder.OpenElement(54, "span");
					builder.AddAttribute(55, "class", "home-tile-count");
					builder.AddContent(56, CountText(tile));
					builder.CloseElement();
					builder.AddMarkupContent(57, "\n");
					builder.OpenElement(58, "span");
					builder.AddAttribute(59, "class", "home-tile-amount");
					builder.AddContent(60, AmountText(tile));
					builder.CloseElement();
					builder.AddMarkupContent(61, "\n");
					builder.OpenElement(62, "span");
					builder.AddAttribute(63, "class", "home-tile-detail");
					builder.AddContent(64, Detail(tile));
					builder.CloseElement();
				}

				// The spinner appears next to the existing values, so old numbers stay visible
				// while a fetch runs.
				if (_loading.Contains(kind)) {
					builder.OpenElement(65, "span");
					builder.AddAttribute(66, "class", "home-tile-spinner");
					builder.AddAttribute(67, "title", T["Henter …"]);
					builder.CloseElement();
				}

				builder.CloseElement();
			}

			// Appears only once the board has cached the "mine" list. The tone is bad if anything
			// is overdue, warn if tasks start today, and ok otherwise.
			if (MyTasks is { } tasks) {
				builder.OpenElement(68, "button");
				builder.AddAttribute(69, "class", "home-tile home-tile-" + (tasks.Overdue > 0 ? "bad" : tasks.Today > 0 ? "warn" : "ok") + " home-tile-tasks");
				builder.AddAttribute(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpen.InvokeAsync(HomeTarget.Tasks)));
				builder.OpenElement(71, "span");
				builder.AddAttribute(72, "class", "home-tile-head");
				builder.OpenComponent<Icon>(73);
				builder.AddComponentParameter(74, "Name", "check-circle");
				builder.AddComponentParameter(75, "Size", 18);
				builder.CloseComponent();
				builder.AddContent(76, T["Mine opgaver i dag"]);
				builder.CloseElement();
				builder.AddMarkupContent(77, "\n");
				builder.OpenElement(78, "span");
				builder.AddAttribute(79, "class", "home-tile-count");
				builder.AddContent(80, tasks.Today);
				builder.CloseElement();
				// An empty amount span gives the tasks tile the same three value spans as the
				// other tiles.
				builder.AddMarkupContent(81, "\n<span class=\"home-tile-amount\"></span>\n");
				builder.OpenElement(82, "span");
				builder.AddAttribute(83, "class", "home-tile-detail");
				builder.AddContent(84, tasks.Overdue > 0 ? T.Format("{0} overskredet", tasks.Overdue) : T["Ingen overskredne"]);
				builder.CloseElement();
				builder.CloseElement();
			}

			builder.CloseElement();
		}

		builder.CloseElement();
	}

	private void ShowPurchasing(bool purchasing) {
		_purchasing = purchasing;
		// The overview stores null, and OnInitialized treats anything other than "purchasing" as
		// the overview.
		Access.Cache.SetSetting(TabSetting, purchasing ? "purchasing" : null);
	}

	private string Greeting {
		get {
			// Hours 0–4 and 18–23 give the evening greeting, 5–9 morning and 10–17 day; for
			// example 04:30 still greets with "Godaften".
			switch (Time.GetLocalNow().DateTime.Hour) {
				case < 5:
					return T["Godaften"];
				case < 10:
					return T["Godmorgen"];
				case < 18:
					return T["Goddag"];
				default:
					return T["Godaften"];
			}
		}
	}

	/// <summary>Første ord i brugerens navn — tomt, når navnet mangler.</summary>
	private string FirstName => (Access.UserName ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? "";

	/// <summary>Mine opgaver fra tavlens cache: antal der starter i dag, og antal overskredne (slutdato,
	/// ellers startdato, før i dag). Færdige tæller ikke. Null, når intet er hentet endnu.</summary>
	private (int Today, int Overdue)? MyTasks {
		get {
			// A null result means nothing is cached yet, and the tasks tile is then left out.
			IReadOnlyList<TaskItem>? items = Board.Cached("mine", false, null);
			if (items is null) {
				return null;
			}

			DateTime today = Time.GetLocalNow().Date;
			// A task starting yesterday and ending tomorrow counts in neither total. A task
			// starting today with no end counts as today only. Overdue falls back to the start
			// date when there is no end date.
			return (Today: items.Count(it => !it.IsDone && it.From is { } from && from.LocalDateTime.Date == today),
				Overdue: items.Count(it => !it.IsDone && (it.To ?? it.From) is { } end && end.LocalDateTime.Date < today));
		}
	}

	protected override void OnInitialized() {
		_purchasing = Access.Cache.GetSetting(TabSetting) == "purchasing";
		foreach (var kind in HomeTiles.All) {
			// Seeding here lets the first render show stored values instead of placeholders.
			_tiles[kind] = Tiles.Known(kind);
		}
	}

	/// <summary>
	/// Waiting until after the first render lets the HomeChartsView reference be captured before
	/// RefreshAsync uses it.
	/// </summary>
	protected override Task OnAfterRenderAsync(bool firstRender) => firstRender ? RefreshAsync() : Task.CompletedTask;

	public void Dispose() => _disposed = true;

	/// <summary>Alle tal og diagrammerne hentes igen, samtidig — hvert tal med sin egen fejl.</summary>
	private async Task RefreshAsync() {
		// When logged out nothing is fetched, so tiles keep their seeded values.
		if (!Access.IsLoggedIn) {
			return;
		}

		_refreshing++;
		// All tile fetches start at once. Each catches its own errors, so one failing tile does
		// not stop WhenAll from covering the others.
		List<Task> work = [.. HomeTiles.All.Select(FetchAsync)];
		work.Add(_charts?.RefreshAsync() ?? Task.CompletedTask);
		await Task.WhenAll(work);
		_refreshing--;
		if (!_disposed) StateHasChanged();
	}

	/// <summary>Et enkelt tal hentes igen. En fejl skal ikke nulstille de andre tal — afvigelsen vises.</summary>
	private async Task FetchAsync(HomeTileKind kind) {
		// Adding the kind and rendering before the await makes the spinner visible while the fetch
		// is pending.
		_loading.Add(kind);
		StateHasChanged();
		try {
			// A null result keeps the previous value instead of blanking the tile.
			_tiles[kind] = await Tiles.FetchAsync(kind) ?? _tiles[kind];
		} catch (Exception ex) when (ex is not OutOfMemoryException) {
			// With no earlier value, a minimal tile stamped with the current time is created so
			// the error marker still has a tile to sit on. The "!" prefix is what Detail() checks.
			_tiles[kind] = (_tiles[kind] ?? new HomeTile(kind, null, null, null, "", Time.GetLocalNow(), false)) with {
				Detail = "!" + Errors.Report(ex, nameof(FetchAsync))
			};
		} finally {
			// In finally, the spinner is cleared whether the fetch succeeded or failed.
			_loading.Remove(kind);
		}

		// Earlier tiles may finish while others run, so each completion re-renders separately.
		if (!_disposed) StateHasChanged();
	}

	/// <summary>Åbner det, kortet fører til; et kort uden mål gør intet.</summary>
	private Task OpenAsync(HomeTileKind kind) => Opens(kind) is { } target ? OnOpen.InvokeAsync(target) : Task.CompletedTask;

	/// <summary>Hvad et kort fører til; null for kort uden yderligere oplysning.</summary>
	private static HomeTarget? Opens(HomeTileKind kind) => kind switch {
		HomeTileKind.RevenueBudget => HomeTarget.RevenueBudget,
		HomeTileKind.OrdersAtRisk => HomeTarget.OrdersAtRisk,
		HomeTileKind.OpenQuotes => HomeTarget.OpenQuotes,
		HomeTileKind.UnbookedInvoices => HomeTarget.UnbookedInvoices,
		HomeTileKind.UnsettledCustomers => HomeTarget.UnsettledCustomers,
		HomeTileKind.UnsettledSuppliers => HomeTarget.UnsettledSuppliers,
		HomeTileKind.PurchaseInvoicesToPay => HomeTarget.PurchaseInvoicesToPay,
		_ => null
	};

	/// <summary>Kortets overskrift.</summary>
	private string Title(HomeTileKind kind) => kind switch {
		HomeTileKind.RevenueBudget => T["Budget i dag"],
		HomeTileKind.OrdersAtRisk => T["Salgsordrer i fare"],
		HomeTileKind.OpenQuotes => T["Åbne tilbud"],
		HomeTileKind.UnbookedInvoices => T["Fakturaer ikke bogført"],
		HomeTileKind.PurchaseInvoicesToPay => T["Købsfakturaer til betaling"],
		HomeTileKind.UnsettledCustomers => T["Uudlignede kunder"],
		HomeTileKind.UnsettledSuppliers => T["Uudlignede leverandører"],
		_ => kind.ToString()
	};

	/// <summary>Kortets ikon.</summary>
	private static string IconOf(HomeTileKind kind) => kind switch {
		HomeTileKind.RevenueBudget => "cart",
		HomeTileKind.OrdersAtRisk => "alert",
		HomeTileKind.OpenQuotes => "file",
		HomeTileKind.UnbookedInvoices => "file",
		HomeTileKind.PurchaseInvoicesToPay => "box",
		HomeTileKind.UnsettledCustomers => "user",
		HomeTileKind.UnsettledSuppliers => "user",
		_ => "tag"
	};

	/// <summary>Antallet uden decimaler; for budgettet (indekset) som procent.</summary>
	private static string CountText(HomeTile tile) => (tile.Kind == HomeTileKind.RevenueBudget
		? tile.Count is { } percent ? $"{percent} %" : null
		: tile.Count?.ToString("N0", Danish)) ?? "–";

	/// <summary>Penge er hele kroner — et øre i beløbsmærket giver kun støj på tallinjen.</summary>
	private string AmountText(HomeTile tile) => tile.Amount is { } amount && (amount != 0 || tile.Kind == HomeTileKind.RevenueBudget)
		? T.Format("{0} kr.", amount.ToString("N0", Danish))
		: "";

	/// <summary>Kortets forklarende linje; en fejl er markeret med "!" foran.</summary>
	private string Detail(HomeTile tile) {
		// The error check comes first, so a failed tile of any kind shows the failure text instead
		// of its parsed detail.
		if (tile.Detail is { } detailError && detailError.StartsWith('!')) {
			return T["Kunne ikke opdateres"];
		}

		switch (tile.Kind) {
			case HomeTileKind.RevenueBudget:
				return tile.Detail is { } budget ? T.Format("af budget {0} kr.", budget) : T["Intet budget for i dag"];
			// A detail of "3|5" gives "3 over deadline · 5 lovet snart". Any other number of parts
			// falls through to the default line.
			case HomeTileKind.OrdersAtRisk when tile.Detail?.Split('|') is [var atRisk, var promiseDue]:
				return T.Format("{0} over deadline · {1} lovet snart", atRisk, promiseDue);
			case HomeTileKind.PurchaseInvoicesToPay when tile.Detail?.Split('|') is [var due, var dueSoon]:
				return T.Format("{0} forfaldne · {1} inden 7 dage", due, dueSoon);
			default:
				// The default line shows when the tile was fetched, in local time as hours and
				// minutes, for example "Opdateret 14:05".
				return T.Format("Opdateret {0}", tile.At.ToLocalTime().ToString("HH':'mm", CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// An empty string is returned unchanged; otherwise only the first character is upper-cased
	/// using Danish rules.
	/// </summary>
	private static string Capitalize(string text) => text.Length == 0 ? text : char.ToUpper(text[0], Danish) + text[1..];
}
