/*
 * Declares the services the desk page receives through Blazor dependency injection and the fields
 * that hold its screen state. Each field starts from an empty or default value, so the page can
 * render before any search, catalogue load or configuration has filled it in.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.CustomerDisplay;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Payments;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Receipts;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.SelfService;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.App.SyncTool;
using Qualara.PointOfSale.OfflinePos.App.Updates;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Shared.Payments;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The desk page: the catalogue buttons, a search, its results and the basket.
/// </summary>
public partial class PosScreen: ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Blazor sets these injected properties after constructing the component and before its
    /// lifecycle methods run, so none of them can be used from a constructor or field initialiser.
    /// </summary>
    [Inject] private AppUpdates Updates { get; set; }
    [Inject] private FieldDensity Density { get; set; }
    [Inject] private UiStall Stall { get; set; }
    [Inject] private TimeProvider Time { get; set; }
    [Inject] private SyncToolLink SyncToolLink { get; set; }
    [Inject] private IWebPages WebPages { get; set; }
    [Inject] private PreprintedExchangeLabels Preprinted { get; set; }
    [Inject] private LabelDrafts LabelDrafts { get; set; }
    [Inject] private Notifications Notes { get; set; }
    [Inject] private ProductImages Images { get; set; }
    [Inject] private CustomerInvoicing Invoicing { get; set; }
    [Inject] private JournalRunner OrderRunner { get; set; }
    [Inject] private DiscountLimits Limits { get; set; }
    [Inject] private SaperaAgent Agent { get; set; }
    [Inject] private SaleExchangeLabels ExchangeLabels { get; set; }
    [Inject] private RecentReceipts Receipts { get; set; }
    [Inject] private SaleMenu Menu { get; set; }
    [Inject] private LabelPrinter Labels { get; set; }
    [Inject] private StoreLogo Logo { get; set; }
    [Inject] private CustomerSelfService SelfService { get; set; }
    /// <summary>
    /// The type has the same name as its namespace, so the name is qualified; a bare name would
    /// bind to the namespace rather than the type.
    /// </summary>
    [Inject] private CustomerDisplay.CustomerDisplay Display { get; set; }
    [Inject] private CardTerminal Terminal { get; set; }
    [Inject] private SalesOrders Orders { get; set; }
    [Inject] private SalesHistory History { get; set; }
    [Inject] private OrderEditing OrderSetup { get; set; }
    [Inject] private Documents Docs { get; set; }
    [Inject] private PosDeviceOptions DeviceOptions { get; set; }
    [Inject] private RegisterAccess Access { get; set; }
    [Inject] private KitchenPrinter Kitchen { get; set; }
    [Inject] private ReceiptPrinter Printer { get; set; }
    [Inject] private DeviceIdentity Identity { get; set; }
    [Inject] private OnlinePaymentReleaser Releaser { get; set; }
    [Inject] private CatalogState CatalogState { get; set; }
    [Inject] private SyncService Sync { get; set; }
    [Inject] private RegisterReports Reports { get; set; }
    [Inject] private PosSettings Settings { get; set; }
    [Inject] private ProductCards Cards { get; set; }
    [Inject] private Qualara.PointOfSale.OfflinePos.Store.Outbox Outbox { get; set; }
    [Inject] private SnapshotCatalog Catalog { get; set; }
    [Inject] private BackTrail Trail { get; set; }
    [Inject] private SaleSession Sale { get; set; }
    [Inject] private Microsoft.JSInterop.IJSRuntime Js { get; set; }
    [Inject] private FunctionKeys FunctionKeys { get; set; }
    [Inject] private Sounds Sounds { get; set; }
    [Inject] private UiErrors Errors { get; set; }
    [Inject] private Texts T { get; set; }

    /// <summary>
    /// Held as the raw text typed by the user rather than a number, so an empty or partly typed
    /// entry can be kept without parsing.
    /// </summary>
    private string _splitQuantity = "";
    private string _query = "";
    /// <summary>
    /// Starts as an empty list rather than null, so the results can be enumerated and counted
    /// before the first search without a null check.
    /// </summary>
    private IReadOnlyList<ProductHit> _hits = [];
    /// <summary>
    /// Keyed by an int and empty at start, so any lookup made before it is loaded finds no entry
    /// instead of failing on null.
    /// </summary>
    private IReadOnlyDictionary<int, Qualara.PointOfSale.OfflinePos.Store.ProductTableExtras> _minimums = new Dictionary<int, Qualara.PointOfSale.OfflinePos.Store.ProductTableExtras>();
    private IReadOnlyList<VariantOption> _variants = [];
    private string _salesOrdersCaption = "Salgsordrer";
    /// <summary>
    /// All three counts start at zero until real catalogue figures replace this value.
    /// </summary>
    private CatalogInfo _catalogInfo = new(0, 0, 0);
    /// <summary>
    /// An empty configuration with its flag off, so the screen has a definite state before settings
    /// arrive.
    /// </summary>
    private ScreenConfiguration _configuration = new([], false, [], [], []);
    /// <summary>
    /// The navigation starts pinned, and the page starts in the light theme on the next line.
    /// </summary>
    private bool _navPinned = true;
    private string _theme = "light";
    /// <summary>
    /// The open work tabs; only one of them is on screen at a time.
    /// </summary>
    private readonly List<WorkTab> _workTabs = [new(1)];
    /// <summary>
    /// Starts at 2 because the single initial tab already uses id 1, so the next tab created gets
    /// an id not yet taken.
    /// </summary>
    private int _nextWorkTabId = 2;
}
