using ExhaustiveMatching;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;


namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The Sapera navigation menu. It slides out over the page, or can be pinned into it and then folded down to its icons.</summary>
public class PosMenu : ComponentBase, IDisposable
{
	/// <summary>The page being shown, so that the matching menu item can be marked as chosen</summary>
	[Parameter] public PosPage Page { get; set; }
	/// <summary>Which document list is being shown while <see cref="Page" /> is <see cref="PosPage.Documents" /></summary>
	[Parameter] public DocumentKind Documents { get; set; }
	/// <summary>True when the menu is pinned into the main page instead of sliding out over it</summary>
	[Parameter] public bool Docked { get; set; }
	/// <summary>Whether the menu offers to be pinned or unpinned</summary>
	[Parameter] public bool CanPin { get; set; }
	/// <summary>How many transactions are waiting to be sent, shown at the bottom of the menu</summary>
	[Parameter] public long Unsent { get; set; }
	/// <summary>The library that fills <c>data-scan</c> fields, watching keys across the whole page - used for the searching in the menu</summary>
	[Parameter] public IJSObjectReference? Scanner { get; set; }

	/// <summary>Which page the user chose, so that <c>Index</c> can replace what is on screen with it</summary>
	[Parameter] public EventCallback<PosPage> OnShow { get; set; }

	/// <summary>Which document list the user chose, so that <c>Index</c> can open it</summary>
	[Parameter] public EventCallback<DocumentKind> OnShowDocuments { get; set; }

	/// <summary>Which financial-entry list under Kunder og leverandører the user chose, so that <c>Index</c> can open it</summary>
	[Parameter] public EventCallback<EntryKind> OnShowUnsettled { get; set; }

	/// <summary>A new document from the quick-create menu, so that <c>Index</c> can open it</summary>
	[Parameter] public EventCallback<QuickCreateKind> OnQuickCreate { get; set; }

	/// <summary>Open the sync tool</summary>
	[Parameter] public EventCallback OnOpenSyncTool { get; set; }

	/// <summary>Log the register on to Sapera</summary>
	[Parameter] public EventCallback OnLogin { get; set; }

	/// <summary>Open the settings dialog</summary>
	[Parameter] public EventCallback OnSettings { get; set; }

	/// <summary>Pin the menu into the main page, or hand it back to the slide-out menu</summary>
	[Parameter] public EventCallback<bool> OnSetPinned { get; set; }

	/// <summary>True when the menu is pinned as a thin bar to keep as much room as possible for the page</summary>
	[Parameter] public bool Collapsed { get; set; }

	/// <summary>Switch between a pinned menu that shows its names and a pinned menu that shows only its icons</summary>
	[Parameter] public EventCallback<bool> OnSetCollapsed { get; set; }

	/// <summary>Close the menu</summary>
	[Parameter] public EventCallback OnClose { get; set; }

	/// <summary>Hide the whole menu - <c>Index</c> does it.</summary>
	[Parameter] public EventCallback OnHide { get; set; }

	/// <summary>Drop the hide prompt and hide the whole menu</summary>
	private async Task HideAsync()
	{
		_hideAt = null;
		await OnHide.InvokeAsync();
	}

	[Inject] private Outbox? Store { get; set; }
	[Inject] private MainMenuListSetups? MenuSetups { get; set; }
	[Inject] private SaperaListStates? ListStates { get; set; }
	[Inject] private IWebPages? WebPages { get; set; }
	[Inject] private RegisterAccess? Access { get; set; }
	[Inject] private GridQuickFilters? QuickFilters { get; set; }
	[Inject] private UiErrors? Errors { get; set; }
	[Inject] private Texts? T { get; set; }

	/// <summary>The product and discount counts, passed down from <c>Index</c> so that the menu can show them without reading the database again</summary>
	[Parameter] public CatalogInfo CatalogInfo { get; set; } = new(0, 0, 0);

	[Parameter] public string SalesOrdersCaption { get; set; } = "";
	/// <summary>Where a right click on the docked menu happened, so that the prompt to hide the menu can be shown there - null while
	/// no such prompt is shown.</summary>
	private (double X, double Y)? _hideAt;
	/// <summary>True while the quick-create menu is open</summary>
	private bool _quickOpen;
	/// <summary>The quick-create menu, so that a click outside it is caught and closes it</summary>
	private ElementReference _quickMenu;
	/// <summary>Set once the outside click is being watched, so that it is hooked up a single time for every time the menu opens</summary>
	private bool _quickWatched;
	/// <summary>A way for Javascript to call <see cref="CloseQuickCreate" /></summary>
	private DotNetObjectReference<PosMenu>? _self;

	/// <summary>Close the quick-create menu because a click happened outside it</summary>
	[JSInvokable]
	public void CloseQuickCreate()
	{
		_quickOpen = false;
		StateHasChanged();
	}

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (!_quickOpen || !Access.IsLoggedIn)
		{
			_quickWatched = false;
		}
		else if (!_quickWatched && Scanner is not null)
		{
			_quickWatched = true;
			_self ??= DotNetObjectReference.Create(this);
			await Scanner.InvokeVoidAsync("closeOnPressOutside", _quickMenu, _self, "CloseQuickCreate");
		}

		await FetchMenuSetupsAsync();
	}

	public void Dispose()
	{
		// ReSharper disable once DelegateSubtraction
		MenuSetups!.Changed -= MenuSetupsChanged;
		_self?.Dispose();
	}

	/// <summary>The saved menu setups changed - the menu must show them</summary>
	private void MenuSetupsChanged() => _ = InvokeAsync(StateHasChanged);

	/// <summary>Which saved setups belong under an item - the Sapera views and the remembered quick filters that are marked for the
	/// main menu, each name once and sorted.</summary>
	private IReadOnlyList<string> MenuSetupsOf(MenuEntry entry)
	{
		if (entry.ListName is null) {
			return [];
		}

		var fromSapera = ListStates!.Known(entry.ListName)?.Where(it => it.IsInMainMenu).Select(it => it.Name) ?? [];
		var remembered = QuickFilters!.List(entry.ListName).Where(it => it.InMainMenu).Select(it => it.Name);
		return [.. fromSapera.Concat(remembered).Distinct().OrderBy(it => it, StringComparer.CurrentCultureIgnoreCase)];
	}

	/// <summary>A list whose saved views can be asked for in the menu, by its Sapera page name</summary>
	public static bool HasMenuEntry(string listName) => PageLists.ContainsValue(listName) || DocumentLists.ContainsValue(listName);

	private const string FoldedKey = "nav_folded_groups";
	private const string FavouritesKey = "nav_favourites";

	/// <summary>The Sapera list behind each page, whose saved setups can show under it in the menu</summary>
	private static readonly Dictionary<PosPage, string> PageLists = new(){
		[PosPage.Reservations] = "ReservedSalesList",
		[PosPage.SalesOrders] = "SaleOrderList",
		[PosPage.Invoices] = "FinancialInvoiceInvoiceScreen",
		[PosPage.Payouts] = "OutgoingExpenseList",
		[PosPage.Tasks] = "SaleOrderTaskList_ManyOrders",
		[PosPage.Customers] = "actor_directory_Customer",
		[PosPage.Sms] = "SmsMessages",
		[PosPage.Suppliers] = "actor_directory_Supplier",
		[PosPage.ApprovalRequests] = "FinancialPurchaseInvoiceApprovalRequestsScreen",
		[PosPage.PostingArchive] = "BookingOperationsList",
		[PosPage.Reminders] = "DueFinancialEntries",
		[PosPage.GiftCards] = "pos_gift_cards",
		[PosPage.RefundCoupons] = "pos_refund_coupons",
		[PosPage.ExchangeLabels] = "pos_exchange_labels",
		[PosPage.ProductInstances] = "ProductInstanceList",
		[PosPage.InventoryClaims] = "InventoryClaimList"
	};

	private const string InvoicesListName = "FinancialInvoiceInvoiceScreen";

	private static readonly Dictionary<DocumentKind, string> DocumentLists = new(){
		[DocumentKind.Quotes] = "SaleOrderQuoteList",
		[DocumentKind.PurchaseInvoices] = "FinancialPurchaseInvoiceScreen",
		[DocumentKind.PurchaseOrders] = "FinancialPurchaseOrderScreen"
	};

	/// <summary>Which lists the menu asks Sapera for their setups, in that order</summary>
	private static readonly string[] MenuListNames = ["SaleOrderList", InvoicesListName, .. DocumentLists.Values];

	/// <summary>Set once the lists' saved setups have been asked for</summary>
	private bool _menuSetupsFetched;
	private HashSet<string> _folded = [];
	private List<string> _favourites = [];

	// The menu element, handed to the page's matching library by the search
	private ElementReference _nav;

	/// <summary>The group an entry was last chosen in, until the pointer leaves that group</summary>
	private string? _chosenIn;

	/// <summary>Ask Sapera once for the saved setups of the lists the menu has entries for</summary>
	private async Task FetchMenuSetupsAsync()
	{
		if (_menuSetupsFetched || !Access!.IsOnline) return;
		_menuSetupsFetched = true;

		foreach (var listName in MenuListNames)
		{
			try
			{
				await ListStates!.ForListAsync(listName);
			}
			catch (Exception e) when (e is not OutOfMemoryException)
			{
				Errors!.Log(e);
			}
		}

		StateHasChanged();
	}

	/// <summary>Ask for a saved setup of the entry's list, then open the entry</summary>
	private async Task ChooseSetupAsync(string groupKey, MenuEntry entry, string setup)
	{
		MenuSetups!.Request(entry.ListName!, setup);
		await Choose(groupKey, entry);
	}

	/// <summary>The menu's groups as the register's permissions and connection allow - groups left without entries are dropped</summary>
	private IReadOnlyList<MenuGroup> Groups()
	{
		bool loggedIn = Access!.IsLoggedIn;
		bool online = Access.IsOnline;
		var permissions = Access.Permissions;

		MenuEntry Entry(PosPage page, string caption, bool enabled = true) =>
			new(page.ToString(), caption, Page == page, enabled, () => OnShow.InvokeAsync(page)) { ListName = PageLists.GetValueOrDefault(page) };

		MenuEntry Document(DocumentKind kind, string caption) =>
			new($"Documents.{kind}", caption, Page == PosPage.Documents && Documents == kind, online, () => OnShowDocuments.InvokeAsync(kind)) { ListName = DocumentLists.GetValueOrDefault(kind) };

		return new List<MenuGroup>
		{
			new(
				Key: "sale", Caption: T!["Salg"], Icon: "cart",
				Entries: [
					..permissions.Sale ? new[] { Entry(PosPage.Sale, T["Kasse"]) } : [],
					Entry(PosPage.Dashboard, T["Dashboard"], loggedIn),
					..permissions.SalesHistory ? new[] { Entry(PosPage.SalesHistory, T["Salgshistorik"]) } : [],
					..permissions.Sale ? new[] { Entry(PosPage.Reservations, T["Reservationer"], loggedIn) } : [],
					..permissions.SalesOrders ? new[] { Entry(PosPage.SalesOrders, SalesOrdersCaption, loggedIn) } : [],
					..permissions.Invoices ? new[] {
						Entry(PosPage.Invoices, T["Fakturaer"], loggedIn),
						Document(DocumentKind.Quotes, T["Tilbud"])
					} : [],
					..Access.StoreHasCashRegister ? new[] { Entry(PosPage.Payouts, T["Udbetalinger"], loggedIn) } : []
				]),

			new(
				Key: "work", Caption: T["Mit arbejde"], Icon: "check-circle",
				Entries: loggedIn ? [
					..permissions.Tasks ? new[] { Entry(PosPage.Tasks, T["Opgaver"]), Entry(PosPage.Calendar, T["Kalender"]) } : [],
					..permissions.MyDay ? new[] { Entry(PosPage.MyDay, T["Min dag"]) } : [],
					Entry(PosPage.GoodsReceipt, T["Modtagelser"])
				] : []),

			new(
				Key: "actors", Caption: T["Kunder og leverandører"], Icon: "users",
				Entries: [
					..permissions.Customers ? new[] { Entry(PosPage.Customers, T["Kunder"]) } : [],
					Entry(PosPage.Sms, T["SMS-beskeder"], loggedIn),
					..loggedIn ? new[] {
						Entry(PosPage.Suppliers, T["Leverandører"]),
						Document(DocumentKind.PurchaseInvoices, T["Købsfakturaer"]),
						Entry(PosPage.ApprovalRequests, T["Godkendelser"], online),
						Document(DocumentKind.PurchaseOrders, T["Indkøbsordrer"])
					} : [],
					..loggedIn && permissions.FinancialEntries ? new[] { new MenuEntry("Unsettled", T["Udligning"], Page == PosPage.Unsettled, online, () => OnShowUnsettled.InvokeAsync(EntryKind.Debtor)) } : []
				]),

			new(
				Key: "books", Caption: T["Bogføring"], Icon: "book",
				Entries: loggedIn ? [
					..permissions.IncomingEmails ? new[] { Entry(PosPage.Inbox, T["Indbakke"], online) } : [],
					..permissions.Bookkeeping ? new[] {
						Entry(PosPage.Bookkeeping, T["Posteringskladder"], online),
						Entry(PosPage.PostingArchive, T["Posteringsarkiv"], online),
						Entry(PosPage.BankReconciliation, T["Bankafstemning"], online),
						Entry(PosPage.Reminders, T["Rykkere"], online)
					} : [],
					..permissions.RecurringAppendices ? new[] { Entry(PosPage.RecurringAppendices, T["Gentagne posteringer"], online) } : []
				] : []),

			new(
				Key: "gifts", Caption: T["Gavekort og byttemærker"], Icon: "gift",
				Entries: [
					Entry(PosPage.GiftCards, T["Gavekort"], loggedIn),
					Entry(PosPage.RefundCoupons, T["Tilgodesedler"], loggedIn),
					Entry(PosPage.ExchangeLabels, T["Byttemærker"], loggedIn)
				]),

			new(
				Key: "products", Caption: T["Produkter og lager"], Icon: "box",
				Entries: [
					..permissions.Products ? new[] { Entry(PosPage.Products, T["Produkter"]), Entry(PosPage.ProductInstances, T["Serienummervarer"], loggedIn), Entry(PosPage.InventoryClaims, T["Reklamationer"], loggedIn) } : [],
					..permissions.LabelDrafts ? new[] { Entry(PosPage.LabelDrafts, T["Labelkladder"], loggedIn) } : [],
					..permissions.StockDrafts ? new[] { Entry(PosPage.StockDrafts, T["Lagerkladder"], loggedIn) } : [],
					..loggedIn && permissions.StockTransfers ? new[] { Entry(PosPage.StockTransfers, T["Lageroverførsel"], online) } : []
				]),

			new(
				Key: "tools", Caption: T["Værktøjer"], Icon: "wrench",
				Entries: loggedIn && permissions.SyncTool
					? !WebPages!.IsAvailable
						? [Entry(PosPage.SyncTool, T["SyncTool"], online) with { Class = "pos-menu-synctool" }]
						: [new MenuEntry("SyncTool", T["SyncTool"], false, online, () => OnOpenSyncTool.InvokeAsync(), Class: "pos-menu-synctool")]
					: [])
		}
		.Where(it => it.Entries.Count > 0).ToList();
	}

	/// <summary>The entries that were marked as favourites, in the order in which they were marked</summary>
	private IReadOnlyList<MenuEntry> Favourites(IReadOnlyList<MenuGroup> groups)
	{
		var entries = groups.SelectMany(it => it.Entries).ToDictionary(it => it.Key);
		return [.. _favourites.Select(it => entries.GetValueOrDefault(it)).OfType<MenuEntry>()];
	}

	private void ToggleGroup(string key)
	{
		if (Docked && Collapsed || key == "favourites") return;
		if (!_folded.Remove(key)) _folded.Add(key);
		Store!.SetSetting(FoldedKey, string.Join(',', _folded));
	}

	private void ToggleFavourite(string key)
	{
		if (!_favourites.Remove(key)) _favourites.Add(key);
		Store!.SetSetting(FavouritesKey, string.Join(',', _favourites));
	}

	/// <summary>The match is made by the matching library out on the page, so that the menu and the lists are filtered the same way</summary>
	private async Task FilterAsync(ChangeEventArgs e)
	{
		if (Scanner is not null) {
			await Scanner.InvokeVoidAsync("filterMenu", _nav, e.Value?.ToString() ?? "");
		}
	}

	/// <summary>Enter continues with the menu item that is first, so that the whole menu can be run by keyboard and scanner</summary>
	private async Task SearchKeyAsync(KeyboardEventArgs e)
	{
		if (e.Key == "Enter" && Scanner is not null) {
			await Scanner.InvokeVoidAsync("openFirstMenuMatch", _nav);
		}
	}

	/// <summary>The menu group and name of a page, for the crumb shown above it - null for the pages that need none.</summary>
	public static (string Group, string Name)? Crumb(PosPage page, DocumentKind documents, string salesOrdersCaption) => page switch
	{
		PosPage.Sale or PosPage.Home or PosPage.HomeList => null,
		PosPage.Dashboard => (Texts.L("Salg"), Texts.L("Dashboard")),
		PosPage.SalesHistory => (Texts.L("Salg"), Texts.L("Salgshistorik")),
		PosPage.Reservations => (Texts.L("Salg"), Texts.L("Reservationer")),
		PosPage.SalesOrders => (Texts.L("Salg"), salesOrdersCaption),
		PosPage.Invoices => (Texts.L("Salg"), Texts.L("Fakturaer")),
		PosPage.Payouts => (Texts.L("Salg"), Texts.L("Udbetalinger")),
		PosPage.Documents => documents switch
		{
			DocumentKind.Quotes => (Texts.L("Salg"), Texts.L("Tilbud")),
			DocumentKind.PurchaseInvoices => (Texts.L("Kunder og leverandører"), Texts.L("Købsfakturaer")),
			DocumentKind.PurchaseOrders => (Texts.L("Kunder og leverandører"), Texts.L("Indkøbsordrer")),
			_ => null
		},
		PosPage.Tasks => (Texts.L("Mit arbejde"), Texts.L("Opgaver")),
		PosPage.Calendar => (Texts.L("Mit arbejde"), Texts.L("Kalender")),
		PosPage.MyDay => (Texts.L("Mit arbejde"), Texts.L("Min dag")),
		PosPage.GoodsReceipt => (Texts.L("Mit arbejde"), Texts.L("Modtagelser")),
		PosPage.Customers => (Texts.L("Kunder og leverandører"), Texts.L("Kunder")),
		PosPage.Sms => (Texts.L("Kunder og leverandører"), Texts.L("SMS-beskeder")),
		PosPage.Suppliers => (Texts.L("Kunder og leverandører"), Texts.L("Leverandører")),
		PosPage.ApprovalRequests => (Texts.L("Kunder og leverandører"), Texts.L("Godkendelser")),
		PosPage.Unsettled => (Texts.L("Kunder og leverandører"), Texts.L("Udligning")),
		PosPage.Bookkeeping => (Texts.L("Bogføring"), Texts.L("")),
		PosPage.PostingArchive => (Texts.L("Bogføring"), Texts.L("Posteringsarkiv")),
		PosPage.BankReconciliation => (Texts.L("Bogføring"), Texts.L("Bankafstemning")),
		PosPage.Reminders => (Texts.L("Bogføring"), Texts.L("Rykkere")),
		PosPage.RecurringAppendices => (Texts.L("Bogføring"), Texts.L("Gentagne posteringer")),
		PosPage.Inbox => (Texts.L("Bogføring"), Texts.L("Indbakke")),
		PosPage.GiftCards => (Texts.L("Gavekort og byttemærker"), Texts.L("Gavekort")),
		PosPage.RefundCoupons => (Texts.L("Gavekort og byttemærker"), Texts.L("Tilgodesedler")),
		PosPage.ExchangeLabels => (Texts.L("Gavekort og byttemærker"), Texts.L("Byttemærker")),
		PosPage.Products => (Texts.L("Produkter og lager"), Texts.L("Produkter")),
		PosPage.ProductInstances => (Texts.L("Produkter og lager"), Texts.L("Serienummervarer")),
		PosPage.InventoryClaims => (Texts.L("Produkter og lager"), Texts.L("Reklamationer")),
		PosPage.LabelDrafts => (Texts.L("Produkter og lager"), Texts.L("Labelkladder")),
		PosPage.StockDrafts => (Texts.L("Produkter og lager"), Texts.L("Lagerkladder")),
		PosPage.StockTransfers => (Texts.L("Produkter og lager"), Texts.L("Lageroverførsel")),
		PosPage.SyncTool => (Texts.L("Værktøjer"), Texts.L("SyncTool")),
		_ => throw ExhaustiveMatch.Failed(page)
	};

	/// <summary>The name of a group as its tooltip, while the docked menu shows its icons alone</summary>
	private string? Tip(string caption) => Docked && Collapsed ? caption : null;

	/// <summary>Close the quick-create menu and hand the chosen kind on to <c>Index</c></summary>
	private async Task QuickCreateAsync(QuickCreateKind kind)
	{
		_quickOpen = false;
		await OnQuickCreate.InvokeAsync(kind);
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		if (!Docked)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "pos-menu-backdrop");
			builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
			builder.CloseElement();
		}

		// The prompt to hide the menu, at the spot of the right click, over a backdrop that drops it again
		if (_hideAt is { } hideAt)
		{
			builder.OpenElement(3, "div");
			builder.AddAttribute(4, "class", "pos-menu-hide-backdrop");
			builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _hideAt = null; }));
			builder.AddAttribute(6, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _hideAt = null; }));
			builder.AddEventPreventDefaultAttribute(7, "oncontextmenu", true);
			builder.CloseElement();

			builder.OpenElement(9, "div");
			builder.AddAttribute(10, "class", "pos-context-menu pos-menu-hide");
			builder.AddAttribute(11, "style", FormattableString.Invariant($"left: {hideAt.X}px; top: {hideAt.Y}px"));
			builder.OpenElement(12, "button");
			builder.AddAttribute(13, "type", "button");
			builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HideAsync));
			builder.AddContent(15, T!["Skjul menu"]);
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(16, "nav");
		builder.AddAttribute(17, "class", $"pos-menu {(Docked ? "pos-menu-docked" : "")} {(Docked && Collapsed ? "pos-menu-collapsed" : "")}");
		builder.AddAttribute(18, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => { _hideAt = Docked ? (e.ClientX, e.ClientY) : null; }));
		builder.AddEventPreventDefaultAttribute(19, "oncontextmenu", Docked);
		builder.AddElementReferenceCapture(20, it => _nav = it);

		if (Docked)
		{
			builder.OpenElement(21, "button");
			builder.AddAttribute(22, "type", "button");
			builder.AddAttribute(23, "class", "pos-menu-logo");
			builder.AddAttribute(24, "data-keeps-open");
			builder.AddAttribute(25, "title", Access!.IsLoggedIn ? T!["Opret ny"] : null);
			builder.AddAttribute(26, "disabled", !Access.IsLoggedIn);
			builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _quickOpen = !_quickOpen; }));
			builder.AddMarkupContent(28, "<img class=\"pos-menu-logo-full\" src=\"_content/Qualara.PointOfSale.OfflinePos.Shared/sapera-logo-sidebar.svg\" alt>\n\t\t\t<img class=\"pos-menu-logo-mark\" src=\"_content/Qualara.PointOfSale.OfflinePos.Shared/sapera-mark.svg\" alt>");
			builder.CloseElement();
		}

		if (!Access!.IsLoggedIn)
		{
			builder.OpenElement(29, "div");
			builder.AddAttribute(30, "class", "pos-menu-user");
			builder.OpenElement(31, "button");
			builder.AddAttribute(32, "class", "pos-secondary");
			builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnLogin));
			builder.AddContent(34, T!["Log kassen på Sapera"]);
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(35, "div");
		builder.AddAttribute(36, "class", "pos-menu-search");
		builder.OpenElement(37, "input");
		builder.AddAttribute(38, "class", "pos-field");
		builder.AddAttribute(39, "data-scan", "field");
		builder.AddAttribute(40, "data-hotkey", "Alt+Shift+S");
		builder.AddAttribute(41, "placeholder", T!["Søg i menu"]);
		builder.AddAttribute(42, "autocomplete", "off");
		builder.AddAttribute(43, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, FilterAsync));
		builder.AddAttribute(44, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, SearchKeyAsync));
		builder.CloseElement();
		if (Access.IsLoggedIn)
		{
			builder.OpenElement(45, "button");
			builder.AddAttribute(46, "class", "pos-icon-button pos-quick-create");
			builder.AddAttribute(47, "data-keeps-open");
			builder.AddAttribute(48, "title", T["Opret ny"]);
			builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _quickOpen = !_quickOpen; }));
			builder.OpenComponent<Icon>(50);
			builder.AddComponentParameter(51, "Name", "plus");
			builder.AddComponentParameter(52, "Size", 18);
			builder.CloseComponent();
			builder.CloseElement();
		}
		builder.CloseElement();

		if (_quickOpen && Access.IsLoggedIn)
		{
			builder.OpenElement(53, "div");
			builder.AddAttribute(54, "class", "pos-quick-create-menu");
			builder.AddElementReferenceCapture(55, it => _quickMenu = it);
			foreach (var (kind, caption, hint) in Access.QuickCreates())
			{
				builder.OpenElement(56, "button");
				builder.AddAttribute(57, "class", "pos-quick-create-item");
				builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => QuickCreateAsync(kind)));
				builder.OpenElement(59, "span");
				builder.AddContent(60, T[caption]);
				builder.CloseElement();
				builder.OpenElement(61, "span");
				builder.AddAttribute(62, "class", "pos-muted");
				builder.AddContent(63, hint);
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();
		}

		var groups = Groups();
		var favourites = Favourites(groups);
		if (favourites.Count > 0)
		{
			builder.AddContent(64, MenuSection(new MenuGroup("favourites", T["Favoritter"], "star", favourites)));
		}
		foreach (var group in groups)
		{
			builder.AddContent(65, MenuSection(group));
		}

		builder.OpenElement(66, "div");
		builder.AddAttribute(67, "class", "pos-menu-bottom");
		builder.OpenElement(68, "button");
		builder.AddAttribute(69, "class", "pos-menu-settings");
		builder.AddAttribute(70, "title", T["Indstillinger"]);
		builder.AddAttribute(71, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSettings));
		builder.OpenComponent<Icon>(72);
		builder.AddComponentParameter(73, "Name", "settings");
		builder.CloseComponent();
		builder.OpenElement(74, "span");
		builder.AddAttribute(75, "class", "pos-menu-label");
		builder.AddContent(76, T["Indstillinger"]);
		builder.CloseElement();
		builder.CloseElement();
		if (Docked)
		{
			builder.OpenElement(77, "button");
			builder.AddAttribute(78, "class", "pos-menu-collapse");
			builder.AddAttribute(79, "data-hotkey", Page == PosPage.Sale ? null : "Ctrl+B");
			builder.AddAttribute(80, "title", Collapsed ? T["Vis menuen med navne (Ctrl+B)"] : T["Vis kun ikoner i menuen (Ctrl+B)"]);
			builder.AddAttribute(81, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSetCollapsed.InvokeAsync(!Collapsed)));
			builder.OpenComponent<Icon>(82);
			builder.AddComponentParameter(83, "Name", "panel-left");
			builder.AddComponentParameter(84, "Size", 18);
			builder.CloseComponent();
			builder.CloseElement();
		}
		if (CanPin && !Collapsed)
		{
			builder.OpenElement(85, "button");
			builder.AddAttribute(86, "class", "pos-menu-pin " + (Docked ? "pos-menu-pin-on" : ""));
			builder.AddAttribute(87, "title", Docked ? T["Lad menuen glide ind og ud"] : T["Fastgør menuen i venstre side"]);
			builder.AddAttribute(88, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSetPinned.InvokeAsync(!Docked)));
			builder.OpenComponent<Icon>(89);
			builder.AddComponentParameter(90, "Name", "pin");
			builder.AddComponentParameter(91, "Size", 18);
			builder.CloseComponent();
			builder.CloseElement();
		}
		builder.CloseElement();

		builder.OpenElement(93, "div");
		builder.AddAttribute(94, "class", "pos-menu-info");
		builder.AddContent(95, CatalogInfo.Products.ToString("N0"));
		builder.AddMarkupContent(96, " produkter · ");
		builder.AddContent(97, CatalogInfo.Discounts);
		builder.AddMarkupContent(98, " rabatter · udbakke ");
		builder.AddContent(99, Unsent);
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>Open the chosen entry and remember its group, so that the group stays marked while the pointer is in it</summary>
	private async Task Choose(string groupKey, MenuEntry entry)
	{
		_chosenIn = groupKey;
		await entry.Open();
	}

	/// <summary>The pointer left the chosen group, so it stops being marked</summary>
	private void LeaveGroup(string groupKey)
	{
		if (_chosenIn == groupKey) _chosenIn = null;
	}

	protected override void OnInitialized()
	{
		MenuSetups!.Changed += MenuSetupsChanged;
		_folded = [.. (Store!.GetSetting(FoldedKey) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)];
		_favourites = [.. (Store.GetSetting(FavouritesKey) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)];
	}

	private RenderFragment MenuSection(MenuGroup group) => builder =>
	{
		bool folded = _folded.Contains(group.Key) && group.Key != "favourites";
		builder.OpenElement(100, "section");
		builder.AddAttribute(101, "class", $"pos-menu-sec {(group.Entries.Any(it => it.IsOn) ? "pos-menu-sec-on" : "")} {(folded ? "pos-menu-sec-folded" : "")} {(_chosenIn == group.Key ? "pos-menu-sec-chosen" : "")}");
		builder.AddAttribute(102, "data-group", group.Key);
		builder.AddAttribute(103, "onmouseleave", EventCallback.Factory.Create<MouseEventArgs>(this, () => LeaveGroup(group.Key)));

		builder.OpenElement(104, "button");
		builder.AddAttribute(105, "class", "pos-menu-head");
		builder.AddAttribute(106, "title", Tip(group.Caption));
		builder.AddAttribute(107, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleGroup(group.Key)));
		builder.OpenComponent<Icon>(108);
		builder.AddComponentParameter(109, "Name", group.Icon);
		builder.CloseComponent();
		builder.OpenElement(110, "span");
		builder.AddAttribute(111, "class", "pos-menu-label");
		builder.AddContent(112, group.Caption);
		builder.CloseElement();
		if (group.Key != "favourites")
		{
			builder.OpenComponent<Icon>(113);
			builder.AddComponentParameter(114, "Name", "chevron-right");
			builder.AddComponentParameter(115, "Size", 16);
			builder.AddComponentParameter(116, "Class", "pos-menu-chev");
			builder.CloseComponent();
		}
		builder.CloseElement();

		builder.OpenElement(118, "div");
		builder.AddAttribute(119, "class", "pos-menu-items");
		builder.OpenElement(120, "div");
		builder.AddAttribute(121, "class", "pos-menu-fly-title");
		builder.AddContent(122, group.Caption);
		builder.CloseElement();
		foreach (var entry in group.Entries)
		{
			var favourite = _favourites.Contains(entry.Key);

			builder.OpenElement(123, "div");
			builder.AddAttribute(124, "class", "pos-menu-row");
			builder.OpenElement(125, "button");
			builder.AddAttribute(126, "class", $"pos-menu-item {(entry.IsOn ? "pos-menu-on" : "")} {entry.Class}");
			builder.AddAttribute(127, "disabled", !entry.Enabled);
			builder.AddAttribute(128, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Choose(group.Key, entry)));
			builder.AddContent(129, entry.Caption);
			builder.CloseElement();
			builder.OpenElement(131, "button");
			builder.AddAttribute(132, "class", "pos-menu-star " + (favourite ? "pos-menu-star-on" : ""));
			builder.AddAttribute(133, "title", favourite ? T!["Fjern fra favoritter"] : T!["Tilføj til favoritter"]);
			builder.AddAttribute(134, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleFavourite(entry.Key)));
			builder.OpenComponent<Icon>(135);
			builder.AddComponentParameter(136, "Name", "star");
			builder.AddComponentParameter(137, "Size", 14);
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();

			// Each saved setup follows the entry it belongs under and opens that entry's list with the setup asked for
			foreach (var setup in MenuSetupsOf(entry))
			{
				builder.OpenElement(138, "button");
				builder.AddAttribute(139, "class", "pos-menu-item pos-menu-sub");
				builder.AddAttribute(140, "disabled", !entry.Enabled);
				builder.AddAttribute(141, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChooseSetupAsync(group.Key, entry, setup)));
				builder.AddContent(142, setup);
				builder.CloseElement();
			}
		}
		builder.CloseElement();
		builder.CloseElement();
	};

	/// <summary>An item in the menu, with the Sapera list whose saved setups are shown under it</summary>
	private sealed record MenuEntry(string Key, string Caption, bool IsOn, bool Enabled, Func<Task> Open, string? Class = null)
	{
		public string? ListName { get; init; }
	}

	/// <summary>A foldable group of items in the menu</summary>
	private sealed record MenuGroup(string Key, string Caption, string Icon, IReadOnlyList<MenuEntry> Entries);
}
